/*
 * Restores a byte buffer with XOR. DeHoge copies the input and XORs its first 49 bytes with one
 * key byte made from the buffer length plus HogeInt. HogeInt is read from a file whose path
 * depends on the platform, and is cached once the value read is nonzero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UniRx;

/// <summary>
/// 省略
/// </summary>
public class HogeUtil
{
	private static int _HogeInt;

	public static int HogeInt
	{
		get
		{
			// A stored value of zero looks the same as not loaded yet, so the file is read again
			// on every access.
			if (_HogeInt == 0)
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					_HogeInt = ES2.Load<int>(System.IO.Path.Combine(Application.persistentDataPath, "Data.bytes") + "?tag=ABCryptKey");
				}
				else
				{
					_HogeInt = ES2.Load<int>(((Application.streamingAssetsPath) + "/" + "Data" + "/" + "Data.bytes" + "?tag=ABCryptKey"));
				}
			}
			return _HogeInt;
		}
	}

	public static byte[] DeHoge(byte[] Source)
	{
		byte[] Decrypted = new byte[Source.Length];

		Source.CopyTo(Decrypted, 0);

		// Example: length 251 plus HogeInt 5 is 256, which truncates to 0, so the key falls back
		// to (byte)5.
		byte HogeIntWithLength = (byte)(Source.Length + HogeInt); // なんとなくこれでもいいかもって感じに（あまり深い意味はないですすみません）
		if (HogeIntWithLength == 0)
		{
			HogeIntWithLength = (byte)HogeInt;
		}
		for (int i = 0; i < Source.Length; ++i)
		{
			// Bytes from index 49 onward are copied unchanged.
			if (i == 49) break;

			Decrypted[i] = (byte)(Source[i] ^ HogeIntWithLength);
		}

		return Decrypted;
	}
}
