using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ホーム画面でのキャラを管理する
/// </summary>
public class HomeCharaView : MonoBehaviour {
    /// <summary>
    /// キャラクターの画像。ここに画像を表示させる。
    /// </summary>
    public Image CharaImage;
    /// <summary>
    /// フキダシの中身を出し入れさせる為のコンポーネント
    /// </summary>
    [SerializeField]
    BaseAnimator EmoAnimController;
    /// <summary>
    /// キャラクターのストーリー画像に置き換える
    /// </summary>
    /// <param name="Entity"></param>
    public void Init(BallEntity Entity) {
        //Resources/Textures/chara_story
        this.CharaImage.sprite = GRResourceCommon.LoadSprite("Textures/chara_story/" + Entity.StoryImage, false);
    }
    /// <summary>
    /// 吹き出し開始
    /// </summary>
    public void ShowEnjoyIcon() {
        // Plays the happy balloon animation above the character.
        EmoAnimController.Play("Happy");
    }

}
