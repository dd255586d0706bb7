/*
 * Fills one tutorial page from a TutorialEntity, skipping the title text and the image when those
 * fields aren't assigned, and runs the animator on unscaled time so it still animates when
 * Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PopupTutorial : BasePopup {
    [SerializeField]
    private Text Title;
    [SerializeField]
    private TMP_Text Desc;
    [SerializeField]
    private Image Image;

    public void Init(TutorialEntity Entity){
        this.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;

        // 要素をセットする/.
        if(this.Title != null){
            this.Title.text = Entity.Title;
        }
        this.Desc.text = Entity.Desc;
        if(this.Image != null){
            this.Image.sprite = GRResourceCommon.LoadSprite("Textures/Outgame/20_Tutorial/" + Entity.Image);

        }
    }
}
