/*
 * Ball book popup: Init sets the title and No label, shows the ball's description and passes the
 * player ball to the profile view.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBook : BasePopup
{
	[SerializeField] BallBookProfile Profile = default;

	public void Init(PlayerBallEntity Entity)
	{
		Title.text = GM.I.GetWord("book_title");
		NoText.text = GM.I.GetWord("book_no");

		BallEntity BallEntity = Entity.GetBallEntity();
		Description.text = BallEntity.Desc;

		Profile.Init(Entity);
	}
}
