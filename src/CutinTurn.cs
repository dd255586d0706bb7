/*
 * Turn-start cut-in. Init plays the my-turn sound, loads the same character story sprite into all
 * three character images as separate copies, and shows the turn count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ターンが始まる
/// </summary>
public class CutinTurn : BaseCutin
{
    [SerializeField] private Image Chara0;
    [SerializeField] private Image Chara1;
    [SerializeField] private Image Chara2;
    [SerializeField] private TextMeshProUGUI Trun_Text;

    public void Init(string Thumb, int Count)
    {
		SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeCutinMyturn);
		Chara0.sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/chara_story/" + Thumb));
        Chara1.sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/chara_story/" + Thumb));
        Chara2.sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/chara_story/" + Thumb));
        Trun_Text.text = Count.ToString();
    }
}
