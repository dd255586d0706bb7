using UnityEngine;

namespace ObvaTro {
public class ScriptSample : MonoBehaviour {

	void Start()
	{
		var message = "I love you... ";

		// Round-trips the message through AesEncryptor; both results are discarded.
		var encryptData = AesEncryptor.Encrypt(message);
		var decryptData = AesEncryptor.DecryptString(encryptData);
	}

	// Update is called once per frame
	void Update()
	{

	}

}
}
