/// <summary>
/// SDK管轄A.
/// </summary>
public interface IAd
{
    /// <summary>
    /// INADで使用
    /// </summary>
    void Init();

    /// <summary>
    /// User AgentをSDKに渡す。
    /// income.setUserAgentInformation()で使用。
    /// </summary>
    /// <returns>The user agent.</returns>
    string GetUserAgent();

    /// <summary>
    /// 広告ID取得.
    /// </summary>
    /// <returns>The ad identifier.</returns>
    string GetAdId();

    /// <summary>
    /// 広告ID利用の許諾取得.
    /// </summary>
    /// <returns><c>true</c>, if ad tracking enabled was ised, <c>false</c> otherwise.</returns>
    bool IsAdTrackingEnabled();

    /// <summary>
    /// 言語設定を'ja'または'en'で返す。
    /// </summary>
    /// <returns>The language.</returns>
    string GetLanguage();
}
