/*
 * Party-screen card showing a ball's name, HP, attack and active skill name; tapping it opens the
 * party edit scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyBallDetail : MonoBehaviour
{
    [SerializeField]
    Text Text_Name;
    [SerializeField]
    Text Text_HP;
    [SerializeField]
    Text Text_ATK;
    [SerializeField]
    Text Text_SKILL;

    public EditableContent EditableContent { get; set; }
    public PlayerBallEntity Entity { get; set; }

    public void Init(PlayerBallEntity Entity)
    {
        this.Entity = Entity;
        BallEntity BallEntity = Entity.GetBallEntity();
        Text_Name.text = BallEntity.Name;
        Text_HP.text = Entity.Hp.ToString();
        Text_ATK.text = Entity.Attack.ToString();
        Text_SKILL.text = BallEntity.SkillActiveName;
        // The inner thumb's own touch handling is turned off, leaving the tap to this card's
        // TouchEventPanel.
        GetComponentInChildren<CommonBallThumb>().UseTouchEvent = false;

        // EditableContent must be on this object, because the tap handler reads its scroll-drag
        // and sort state.
        this.EditableContent = GetComponent<EditableContent>();
        Bind();
    }

    void Bind()
    {
        var TouchEvent = GetComponent<TouchEventPanel>();

        // Assigning EndEvent replaces any earlier handler, so calling Init again doesn't stack
        // scene changes.
        TouchEvent.EndEvent = eventData =>
        {
            // A touch that ended a scroll drag or a sort is not treated as a tap.
            if (this.EditableContent.ParentScroll.HasBegunDrag)
            {
                return;
            }
            if (this.EditableContent.HasStartedSort)
            {
                return;
            }
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);
            GRSceneManagerExt.ChangeScene(SingletonMonoBehaviour<GRSceneManager>.Instance, GRSceneManager.MainScene.EditParty);
        };
    }


}
