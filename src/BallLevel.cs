/*
 * Displays a ball's level and its "Lv" prefix. The font material and prefix colour switch to a max
 * style when the stored level equals the service's max level for the stored entity. Init stores
 * the entity and level and writes them, and seeds the colour-change components when they exist.
 * SetLevel later feeds a new level to those components and applies the max style once the cap is
 * reached. Init must run before SetLevel, since the max check reads the stored entity.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BallLevel : MonoBehaviour {

  /** レベルテキスレ */
  public TextMeshProUGUI LevelText;

  /** 「Lv」テキスト */
  public TextMeshProUGUI PrefixText;

  /** レベルの色を変えるコンポーネント */
  public TextProChangeColor LevelChangeColor;

  /** プレフィックスの色を変えるコンポーネント */
  public TextProChangeColor PrefixChangeColor;

  /**
   * エンティティ
   * (フォント取得用に利用しています)
   */
  private PlayerBallEntity Entity;

  /**
   * レベル
   * (最大レベル判定用)
   */
  private int Level;

  /** 通常時のフォント */
  private readonly string NormalFont = "Fonts/TextMeshPro/DFSoGei_color04";

  /** 最大時のフォント */
  private readonly string MaxFont    = "Fonts/TextMeshPro/DFSoGei_color01";

  /** 通常時のカラーコード */
  private readonly string NormalColor= "#734900";

  /** 最大時のカラーコード */
  private readonly string MaxColor   = "#C70101";

  /// <summary>
  /// Calls LoadMaterial on every access, choosing by the current Level; PrefixColor likewise parses
  /// its code on every access.
  /// </summary>
  private Material LevelMaterial => GRResourceCommon.LoadMaterial(IsMaxLevel() ? MaxFont : NormalFont);

  private Color PrefixColor   => GRUtil.GetColorFromCode(IsMaxLevel()  ? MaxColor : NormalColor);

  /**
   * 初期化
   * @param IsChangeAfterColor 加算後の色に変更しないかどうか
   */
  public void Init (PlayerBallEntity Entity, bool IsChangeAfterColor = false) {

    this.Entity = Entity;
    this.Level = Entity.Level;

    var Material = this.LevelMaterial;
    var Color    = this.PrefixColor;

    // 色コンポーネントがない時はここで設定して終わり
    this.LevelText.text       = Level.ToString(); ;
    this.LevelText.fontMaterial = Material;
    this.PrefixText.color     = Color;
    // Only LevelChangeColor is null-checked; when it is set, PrefixChangeColor is used as well.
    if (LevelChangeColor == null) {
      return;
    }

    // プロパティを変更
    LevelChangeColor.Init(Level.ToString(), Material);
    PrefixChangeColor.Init("Lv", Color);

    // 色が変わらなくてよいフラグ
    if (IsChangeAfterColor) {
      // Passing true calls NoChangeAfterColor on both components.
      LevelChangeColor.NoChangeAfterColor();
      PrefixChangeColor.NoChangeAfterColor();
    }
  }

  /**
   * レベルを変えた時のセット処理
   */
  public void SetLevel(int Level) {
    this.Level = Level;

    string changeText = Level.ToString();

    // 色つけコンポーネントがある場合
    if (LevelChangeColor != null) {

      // IsDefaultText on the level component decides whether the prefix shows its default colour
      // or its after colour for the new level text.
      if (LevelChangeColor.IsDefaultText(changeText)) {
        // 通常時と同じレベルの場合はプレフィックスのアップデート
        PrefixChangeColor.UpdateDefault();
      } else {
        // 変わる場合は加算後の色を反映
        PrefixChangeColor.UpdateAfterColor();
      }

      // The level text itself changes through the component's AfterText, not through LevelText.
      LevelChangeColor.AfterText = changeText;
    }

    // 最大の場合
    if (IsMaxLevel() == true) {
      this.LevelText.material = LevelMaterial;
      this.PrefixText.color = PrefixColor;
    }
  }

  /**
   * 表示状態の変更
   */
  public void SetVisible(bool Visible) {
    LevelText.gameObject.SetActive(Visible);
    PrefixText.gameObject.SetActive(Visible);
  }

  /** 最大レベルであるか */
  private bool IsMaxLevel() => (SVC.Ball.GetMaxLevel(Entity) == Level);

}
