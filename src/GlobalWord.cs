/// <summary>
/// Holds fixed Japanese user-facing strings for network, build-symbol, update, restart, account and
/// error dialogs, plus an instance name, app identifiers and marker values.
/// </summary>
class GlobalWord
{
    /// <summary>
    /// Unity appends (Clone) to instantiated objects' names, so this matches an instance made from
    /// an object named Ball.
    /// </summary>
    public static readonly string BallName = "Ball(Clone)";

    public static readonly string FailDownloadTitle = "通信エラー";
    /// <summary>
    /// Master data and resource downloads fail with separate messages that share one title and one
    /// retry button label.
    /// </summary>
    public static readonly string FailDownloadMasterdataWord =
        "通信に失敗しました\n通信状況の良いところでお試しください";

    public static readonly string FailDownloadResourceWord =
        "ファイルのダウンロードに\n失敗しました\n通信状況の良いところでお試しください";

    public static readonly string FailDownloadOkText = "再読み込み";
    public static readonly string ErrorSymbolTitleWord = "シンボルエラー";
    /// <summary>
    /// The three symbol errors differ only in which setting they name: bundle id, master or
    /// resources.
    /// </summary>
    public static readonly string ErrorBuildIdentifierSymbolWord =
        "bundle idのシンボル設定が不適切です。 \nビルド設定を見直してください。";
    public static readonly string ErrorMasterSymbolWord =
        "マスタのシンボル設定が不適切です。 \nビルド設定を見直してください。";
    public static readonly string ErrorResourcesSymbolWord =
        "リソースのシンボル設定が不適切です。 \nビルド設定を見直してください。";
    public static readonly string ForceUpdateWord =
        "新しいバージョンがあります。\nストアから最新版に\nアップデートしてください。";
    public static readonly string RestartForDateUpdate = "日付が変更されました。\nアプリを再起動します。";
    public static readonly string RestartForData = "ゲームデータが更新されました。\nアプリを再起動します。";
    public static readonly string AccountBanWord = "アカウントが制限されています。\nお問い合わせよりご連絡ください。";
    public static readonly string ContactOkText = "お問い合わせ";
    /// <summary>
    /// Error codes 22 and 23 appear inside the text itself, and both messages direct the player to
    /// the contact option.
    /// </summary>
    public static readonly string DBMisuseWord = "エラーコード22。\n大変お手数ですが、お問い合わせより\nご連絡ください";
    public static readonly string AntiCheatWord = "エラーコード23。\n大変お手数ですが、お問い合わせより\nご連絡ください";
    public static readonly string VideoAdPowerup = "いま動画を見ると\n必ず強化大成功になるよ！";

    public static readonly string AppName = "けもフェス";
    public static readonly string BundleId = "jp.co.zalvovik.kemofure";

    /// <summary>
    /// Holds the four-letter text null, not a null reference, so only a string equal to it matches.
    /// </summary>
    public static readonly string MasterNull = "null";

    public static readonly string LoadRectangleStart = "すたーと！";
    public static readonly string LoadRectangleFinish = "かんりょう！";

    /// <summary>
    /// A key-like value rather than display text.
    /// </summary>
    public static readonly string BgmNoChange = "bgm_no_change";

    public static readonly string TwitterUrl = "https://twitter.com/kemono_festival";
}
