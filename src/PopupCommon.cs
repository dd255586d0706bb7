/*
 * General popup whose Init sets an optional title and the body text, can hide the No button, and
 * fits the wrapper height to the text; InheritComponent copies these references from a PopupCommon
 * on the same object, then destroys it.
 */
using UnityEngine;

/// <summary>
/// 汎用ポップアップ
/// </summary>
public class PopupCommon : BasePopup
{
	[SerializeField] GameObject Wrapper = default;

	/// <summary>
	/// タイトルありポップアップ
	/// </summary>
	public void Init(string Title, string Description, bool HasNoButton = true)
	{
		if (this.Title != null)
		{
			this.Title.text = Title;
		}

		Init(Description, HasNoButton);
	}

	/// <summary>
	/// タイトルなしポップアップ
	/// </summary>
	public void Init(string Description, bool HasNoButton = true)
	{
		if (HasNoButton == false)
		{
			HideNoButton();
		}

		float margin;

		Vector2 ouer = Wrapper.GetComponent<RectTransform>().sizeDelta;

		// The margin is taken before the text changes; new height is margin plus preferred height
		// plus 16, e.g. wrapper 400, text box 200 and preferred 120 give 336.
		margin = ouer.y - this.Description.transform.GetComponent<RectTransform>().sizeDelta.y;

		this.Description.text = Description;

		{
			Vector3 v = Wrapper.GetComponent<RectTransform>().sizeDelta;
			v.y = margin + this.Description.preferredHeight + 16;
			Wrapper.GetComponent<RectTransform>().sizeDelta = v;
		}
	}

	/// <summary>
	/// 継承元の同コンポーネントから値をコピー
	/// </summary>
	protected void InheritComponent()
	{
		PopupCommon Base = GetComponent<PopupCommon>();
		Title = Base.Title;
		Description = Base.Description;
		OkButton = Base.OkButton;
		NoButton = Base.NoButton;
		ThirdButton = Base.ThirdButton;
		OkText = Base.OkText;
		NoText = Base.NoText;
		ThirdText = Base.ThirdText;
		Wrapper = Base.Wrapper;
		Destroy(Base);
	}
}
