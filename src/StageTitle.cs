/*
 * Picks the "Title_Story" sprite when Type is exactly "Story" and the quest title otherwise. It
 * loads the background from ResourcesData.BackgroundPath plus BgPath and assigns Instantiate
 * copies of both sprites.
 */
using UnityEngine;

public class StageTitle : MonoBehaviour {

    [SerializeField]
    private UnityEngine.UI.Image Title;

    [SerializeField]
    private UnityEngine.UI.Image Bg;

    public void Init(string Type, string BgPath){
        string path = (Type == "Story") ? "Title_Story" : "Title_Quest";
        Title.sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/Outgame/01_Quest/" + path)) as Sprite;
        Bg.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BackgroundPath + BgPath)) as Sprite;
    }

}
