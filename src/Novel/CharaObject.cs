/*
 * Shows a novel character as a UI Image inside an instantiated prefab, nested under a jump
 * wrapper, a move wrapper and an emotion wrapper that carries the emote icons. set builds the
 * prefab through init on first use and then loads the sprite, either from a file path or from
 * resources. show and hide tween a value from 0 to 1 or from 1 to 0 with iTween, and
 * finishAnimation then fixes the final sprite, alpha and collider and fires the completion
 * delegate. showEmo turns on one emotion child, brings the character into focus and may play a
 * sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System.Collections.Generic;

namespace Novel
{

	public class CharaObject : AbstractObject
	{
		private Canvas UICanvas;
		private Sprite targetSprite;
		private Image Chara;
		private Transform WrapperEmo;
		/// <summary>
		/// Root of the jump and shake motion; position and scale changes go to WrapperMove inside
		/// it instead.
		/// </summary>
		private BaseAnimator WrapperChara;
		private GameObject WrapperMove;
		private BaseAnimator Anim;
		private bool isShow;
		private const float EmotionDiffX = 13.5f;
		private const float EmotionDiffY = -8f;
		private List<Image> ImageList = new List<Image>();

		public string filename = string.Empty;

		public CharaObject() : base()
		{
			this.gameManager = NovelSingleton.GameManager;
		}

		public override void init(Dictionary<string, string> param)
		{
			this.param = param;
			GameObject obj = GRResourceCommon.Load<GameObject>(GameSetting.PATH_CHARA_PREFAB, false);
			this.rootObject = Object.Instantiate<GameObject>(obj, new Vector3(0f, 0f, -3.2f), Quaternion.identity);
			this.UICanvas = this.rootObject.transform.Find("Canvas").GetComponent<Canvas>();
			this.WrapperChara = this.rootObject.transform.Find("Canvas/WrapperJump").GetComponent<BaseAnimator>();
			this.WrapperMove = this.WrapperChara.transform.Find("WrapperMove").gameObject;
			this.WrapperEmo = this.WrapperMove.transform.Find("WrapperEmo");
			this.Anim = this.WrapperEmo.GetComponent<BaseAnimator>();
			this.Chara = WrapperMove.transform.Find("Chara1").GetComponent<Image>();
			// Starts fully transparent so that a later show fades in from invisible.
			Chara.color = new Color(1f, 1f, 1f, 0f);
			this.rootObject.name = this.name;
			// Holds the emotion icons plus the body image, so SetFocus tints all of them together.
			ImageList = new List<Image>(WrapperEmo.GetComponentsInChildren<Image>(true));
			ImageList.Add(Chara);
			// Registers the jump wrapper so that screen shakes move the whole character.
			NovelSingleton.GameView.shakeTarget.Add(WrapperChara.gameObject);
			WrapperChara.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -400f);
			WrapperChara.GetComponent<RectTransform>().localScale = new Vector2(0.95f, 0.95f);
			// Waits one frame because set calls init and only afterwards assigns Chara.sprite,
			// which this callback reads.
			Observable.TimerFrame(1).Subscribe(_ =>
			{
				RectTransform charaRect = Chara.GetComponent<RectTransform>();
				Vector2 charaSizeDelta = charaRect.sizeDelta;
				Vector2 charaRatio = Chara.sprite.pivot;
				// Turns the sprite's pixel pivot into a fraction of the rect size.
				Vector2 charaPivot = new Vector2(charaRatio.x / charaSizeDelta.x, charaRatio.y / charaSizeDelta.y);
				float charaWidth = Chara.preferredWidth;
				float charaHeight = Chara.preferredHeight;
				// Example: with sprite pivot (200,0), size 400x800 and preferred size 400x800,
				// charaPivot is (0.5,0), so fixX = 200 - 200 + 13.5 = 13.5 and fixY = 0 - 8 = -8.
				float fixX = charaWidth * charaPivot.x - 1f * charaWidth * 0.5f + EmotionDiffX;
				float fixY = charaHeight * charaPivot.y + EmotionDiffY;
				RectTransform emoRect = WrapperEmo.GetComponent<RectTransform>();
				emoRect.anchoredPosition = new Vector2(fixX, fixY);

			});
			this.rootObject.transform.Find("Canvas").GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
		}

		public override void set(Dictionary<string, string> param)
		{
			if (this.rootObject == null)
			{
				this.init(param);
			}
			// When path is "true", storage is read as a file path; an empty storage leaves the
			// previous targetSprite in place.
			if (param.ContainsKey("path") && param["path"] == "true")
			{
				if (param["storage"] != string.Empty)
				{
					byte[] bytes = System.IO.File.ReadAllBytes(param["storage"]);
					Texture2D tex = new Texture2D(0, 0);
					tex.LoadImage(bytes);
					// A pivot of (1,1) puts the sprite's origin at its top-right corner.
					this.targetSprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(1f, 1f));
				}
			}
			else
			{
				string path = this.imagePath + param["storage"];
				filename = path;
				this.targetSprite = (GRResourceCommon.Load<Sprite>(path, false));
			}
			this.Chara.sprite = this.targetSprite;
		}

		public override void show(float time, string easeType)
		{
			this.isShow = true;
			// iTween calls the onupdate and oncomplete methods by name on this.gameObject, which
			// is how the private finishAnimation gets invoked.
			iTween.ValueTo(this.gameObject, iTween.Hash(new object[]{
                "from",0,
                "to",1,
                "time",time,
                "oncomplete","finishAnimation",
                "oncompletetarget",this.gameObject,
                "easeType",easeType,
                "onupdate","crossFadeShow"
            }));
		}

		public override void hide(float time, string easeType)
		{
			this.isShow = false;
			// Disables clicking at the start of the fade; finishAnimation turns the collider back
			// on only when the character ends up shown.
			BoxCollider2D boxColider = this.rootObject.GetComponent<BoxCollider2D>();
			if (boxColider != null)
			{
				boxColider.enabled = false;
			}
			iTween.ValueTo(this.gameObject, iTween.Hash(new object[]{
                "from",1,
                "to",0,
                "time",time,
                "oncomplete","finishAnimation",
                "oncompletetarget",this.gameObject,
                "easeType",easeType,
                "onupdate","crossFadeHide"
            }));
		}

		public void showEmo(string emo)
		{
			// Hides every icon first so that only the requested emotion is left visible.
			foreach (Transform target in this.WrapperEmo.transform)
			{
				target.gameObject.SetActive(false);
			}

			if (emo.Equals("None"))
			{
				this.WrapperEmo.gameObject.SetActive(false);
			}
			else
			{
				SetFocus(true);
				this.WrapperEmo.gameObject.SetActive(true);
				// Needs a child named exactly as emo, otherwise Find returns null.
				this.WrapperEmo.Find(emo).gameObject.SetActive(true);
				Anim.Play(emo, null);
				if (emo == "Lovely" || emo == "Happy")
				{
					SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeFeelGood, false);
				}
				if (emo == "Worry" || emo == "Impatience")
				{
					SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeFeelBad, false);
				}
			}
		}
		public void SetFocus(bool isFocus)
		{
			foreach (var elem in ImageList)
			{
				// A focused character gets white at alpha 0, an unfocused one gets #808080 at
				// alpha 0.5.
				GRUtil.AddColor(elem, GetColor(isFocus));
				// A sorting order of 1 draws the focused canvas above unfocused ones at 0.
				UICanvas.sortingOrder = isFocus ? 1 : 0;
			}
		}
		public void Jump()
		{
			WrapperChara.Play("Jump", null);
		}
		Color GetColor(bool isFocus)
		{
			if (isFocus) {
				Color color = Color.white;
				color.a = 0f;
				return color;
			}
			else
			{
				Color color = GRUtil.GetColorFromCode("#808080");
				color.a = 0.5f;
				return color;
			}
		}

		public override void animPosition(Vector3 position, float scale, float time, string type, string fade)
		{
			if (fade == "out")
			{
				this.Chara.material = null;
			}

			this.animPosition(this.WrapperMove.gameObject, position, scale, time, type, fade);
		}
		protected override void animWithFadeIn(float val)
		{
			var color = Chara.color;
			color.a = val;
			Chara.color = color;
		}

		protected override void animWithFadeOut(float val)
		{
			var color = Chara.color;
			color.a = val;
			Chara.color = color;
		}

		private void finishAnimation()
		{
			BoxCollider2D boxColider = this.rootObject.GetComponent<BoxCollider2D>();
			
			if (this.isShow)
			{
				// Reassigns the sprite and sets alpha to exactly 1, so the end state does not
				// depend on the last tween value.
				this.Chara.sprite = this.targetSprite;
				this.Chara.color = new Color(1f, 1f, 1f, 1f);
				if (boxColider != null)
				{
					boxColider.enabled = true;
				}
			}
			else
			{
				// Clears the sprite once hidden, and a later show reassigns it from targetSprite.
				this.Chara.sprite = null;
				this.Chara.color = new Color(1f, 1f, 1f, 0f);
				if (boxColider != null)
				{
					boxColider.enabled = false;
				}
			}

			if (completeDeletgate != null)
			{
				completeDeletgate();
			}
		}

		public override void setPosition(float x, float y, float z)
		{
			this.WrapperMove.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(x, y, z);
		}

		public override void setScale(float scale_x, float scale_y, float scale_z)
		{
			// Ignores scale_z and always keeps the z scale at 1.
			this.WrapperMove.GetComponent<RectTransform>().localScale = new Vector3(scale_x, scale_y, 1f);
		}

		public override Vector3 getPosition()
		{
			return this.WrapperMove.GetComponent<RectTransform>().anchoredPosition3D;
		}
	}
}
