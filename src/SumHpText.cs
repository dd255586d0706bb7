/*
 * Shows SVC.Party.GetSumHp on the Text component beside it. Start fills it in, and later
 * UpdateHpText calls refresh it. Calls made before Start do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SumHpText : MonoBehaviour
{
    private Text HpText;

    void Start(){
        HpText = GetComponent<Text>();
        UpdateHpText();
    }

    public void UpdateHpText(){
        if(HpText == null){
            return;
        }

        HpText.text = SVC.Party.GetSumHp().ToString();
    }
}
