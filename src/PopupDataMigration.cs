/*
 * Drives the data-migration popups, one class that each Init method sets up for a single step:
 * agreement text, checkbox confirmation, issued ids, migration confirmation, success and error.
 * Awake attaches the popup to the UICanvas object and makes OK and No hide it by default. Start
 * wires the buttons so that each fires its event at most once, using the IsOk and IsNo flags. The
 * agreement and checkbox steps keep OK disabled until the user scrolls to the end or ticks every
 * box. PopupTypeExt maps each PopupType to the prefab path for that step.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupDataMigration : BasePopup
{
   public enum ErrorType
   {
      API,
      MigrationAPI,
      InvalidUserId,
      InvalidId,
      UsedId,
      RestrictionPeriod,
      PrepareSql,
      SameApp,
      OTHER,
   }

   public enum PopupType
   {
      Agreement,
      ConfirmWithCheckBox,
      ResultMigrationId,
      ConfirmMigrate,
      MigrateSuccess,
      Error,
   }

   [SerializeField] private Text SubText;
   [SerializeField] private Text UserIdText;
   [SerializeField] private Text PasswordText;
   [SerializeField] private ScrollRect ScrollView;
   [SerializeField] private RectTransform ContensTransform;
   [SerializeField] private GameObject CheckBoxGroup;

   /// <summary>
   /// Holds every toggle created by InitFinalConfirmPopup; OK is enabled only when all of them are
   /// on.
   /// </summary>
   private List<Toggle> Toggles = new List<Toggle>();
   /// <summary>
   /// Extra height added to the checkboxes' total height when the scroll content is sized.
   /// </summary>
   float FinalConfirmPopupContentOffsetY = 320f;
   
   protected override void Awake()
   {
      // Worldpositionstays is false, so the popup keeps its local layout under the UICanvas
      // object.
      var parent = GameObject.Find("UICanvas").gameObject;
      transform.SetParent(parent.transform, false);

      Animator      = GetComponent<Animator>();
      HideStateName = "Hide";

      // These defaults only hide the popup; InitComfirmMigratePopup replaces OkEvent, and callers
      // may replace either handler.
      OkEvent = () =>
      {
         Hide();
      };
      NoEvent = () =>
      {
         Hide();
      };
   }

   protected override void Start()
   {
      if (OkButton != null)
      {
         OkButton.OnClickAsObservable().Subscribe(_ =>
         {
            // IsOk blocks repeated clicks, so OkEvent runs at most once per popup.
            if (IsOk)
            {
               return;
            }

            IsOk = true;
            GRUtil.SafeCall(OkEvent);
         }).AddTo(this);
      }

      if (NoButton != null)
      {
         NoButton.OnClickAsObservable().Subscribe(_ =>
         {
            if (IsNo)
            {
               return;
            }

            IsNo = true;
            GRUtil.SafeCall(NoEvent);
         }).AddTo(this);
      }
   }

   public void InitAgreementPopup(string AgreementWords)
   {
      Description.text = AgreementWords;
      // OK stays disabled until OnChangedScrollPosition sees the bottom of the agreement text.
      OkButton.interactable = false;
   }

   public void OnChangedScrollPosition()
   {
      // A normalized vertical position of 0 is the bottom, so reaching it once enables OK;
      // scrolling back up does not disable it again.
      if(ScrollView.verticalNormalizedPosition <= 0)
      {
         OkButton.interactable = true;   
      }
   }
   
   public void InitFinalConfirmGenerateIdPopup(List<string> itemStrList, bool HasMigrationId)
   {
      // The OK label depends on whether a migration id already exists.
      if (HasMigrationId)
      {
         OkText.text = "バックアップを更新";   
      }
      else
      {
         OkText.text = "バックアップを取得";
      }
      
      InitFinalConfirmPopup(itemStrList);
   }

   public void InitFinalConfirmMigratePopup(List<string> itemStrList)
   {
      OkText.text = "バックアップを反映";
      InitFinalConfirmPopup(itemStrList);
   }

   /// <summary>
   /// Creates one checkbox per string under CheckBoxGroup and sums their heights to size the scroll
   /// content. Example: three boxes of height 100 give 300 + 320 = 620.
   /// </summary>
   void InitFinalConfirmPopup(List<string> itemStrList)
   {
      var contentHeight = 0f;
      itemStrList.ForEach(itemStr =>
      {
         var itemPrefab = Instantiate(GRResourceCommon.LoadPrefab("DataMigration/CheckParts")) as GameObject;
         itemPrefab.transform.parent     = CheckBoxGroup.transform;
         itemPrefab.transform.localScale = Vector3.one;
         var robot = itemPrefab.GetComponent<MigrationCheckBox>();
         robot.Init(itemStr);
         contentHeight += robot.Height;
         var toggle = itemPrefab.GetComponent<MigrationCheckBox>().CheckBoxToggle;
         Toggles.Add(toggle);
         // Every toggle change recomputes the AND over all toggles, so unticking any box disables
         // OK again.
         toggle.OnValueChangedAsObservable().Subscribe(_ =>
         {
            var isOn = true;
            Toggles.ForEach(t =>
            {
               isOn &= t.isOn;
            });
            OkButton.interactable = isOn;
         });
      });
      
      ContensTransform.sizeDelta = new Vector2(ContensTransform.sizeDelta.x, contentHeight + FinalConfirmPopupContentOffsetY);
      // Only the toggle subscriptions enable OK again, so with an empty list it stays disabled.
      OkButton.interactable = false;
   }

   public void InitComfirmMigratePopup()
   {
      Description.text = "データを引継ぎますか？\n\n※同じ引継ぎ情報は、\n一度だけ引継ぎが有効です。";
      OkText.text = "引継ぐ";
      NoText.text = "キャンセル";

      // Replaces the default hide, so confirming disables both buttons instead of closing the
      // popup.
      OkEvent = () =>
      {
         SetAllButtonEnabled(false);
      };
   }

   public void InitResultMigrationIdPopup(string UserId, string MigrationId)
   {
      UserIdText.text     = UserId;
      PasswordText.text = MigrationId;
   }

   public void InitMigrateSuccessPopup()
   {
      Description.text = "データの引き継ぎが完了しました。\n\n引き続き\n本アプリ\nをお楽しみ下さい";
   }

   /// <summary>
   /// Picks a message prefix for each error type and shows it in SubText together with the numeric
   /// result code. Example: UsedId with a result whose value is 5 shows the used-id prefix followed
   /// by "（5)". API, InvalidUserId and OTHER have no case of their own and fall to the default,
   /// which also rewrites the title and description.
   /// </summary>
   public void InitErrorPopup(ErrorType Error, MigrationResult Result)
   {
      string file_name = string.Empty;
      
      switch (Error)
      {
         case ErrorType.MigrationAPI:
            file_name = "※通信エラーが発生しました。";
            break;
         case ErrorType.InvalidId:
            file_name = "※入力された組み合わせは無効です。";
            break;
         case ErrorType.UsedId:
            file_name = "※使用済みのIDです。";
            break;
         case ErrorType.PrepareSql:
            file_name = "※システムエラー";
            break;
         case ErrorType.SameApp:
            file_name = "※引継ぎ元と引継ぎ先が同じです。";
            break;
         case ErrorType.RestrictionPeriod:
            Title.text = "　引継ぎ制限期間中";
            file_name = "※引継ぎ制限期間中エラー";
            string tmpText = "他端末への反映終了後、\n3日間は、他端末への\n反映はできません。\n\n";
            // Appends the player account's BLD value to the restriction message.
            tmpText += GD.M.PlayerAccountEntity.Value.BLD + "以降に\n他端末への反映が出来ます。";
            Description.text = tmpText;
            // The content grows by 60 to fit the longer description.
            ContensTransform.sizeDelta = new Vector2(ContensTransform.sizeDelta.x,  ContensTransform.sizeDelta.y + 60);
            break;
         default:
            file_name = "※通信エラーが発生しました。";
            Title.text = "　　通信エラーが発生しました。";
            Description.text = "通信エラーが発生しました。\nしばらくお待ち頂くか、\n通信環境が良いところで\n再度お試しください。";
            break;
      }
      SubText.text = file_name + "（" + ((int)Result).ToString() + ")";
   }

   /// <summary>
   /// Either button may be unassigned, so each is checked before use.
   /// </summary>
   private void SetAllButtonEnabled(bool Enabled)
   {
      if (OkButton != null) OkButton.interactable = Enabled;
      if (NoButton != null) NoButton.interactable = Enabled;
   }
   
   public static class PopupTypeExt
   {
      /// <summary>
      /// Indexes by the PopupType ordinal, so the array order must match the enum; for example,
      /// Error (ordinal 5) maps to the sixth path.
      /// </summary>
      public static string ObtainPath(PopupType value)
      {
         string[] file = {
            "DataMigration/PopupConfirmation",
            "DataMigration/PopupFinalConfirmation",
            "DataMigration/PopupIssued",
            "DataMigration/PopupCommon",
            "DataMigration/PopupCommonSingle",
            "DataMigration/PopupError"};
         return file[(int)value];
      }
   }
}
