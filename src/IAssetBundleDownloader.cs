using System;

/// <summary>
/// アセットバックルのデータを随時ダウンロードする処理の実装を行ったクラスである事を示すインターフェースです
/// </summary>
public interface IAssetBundleDownloader
{
    /// <summary>
    /// ダウンロードおよび書き込み処理が一件終了したタイミングで発行するイベントです
    /// </summary>
    /// <value>在、ダウンロードが終了したファイルの数と、ダウンロードすべきファイルの総数</value>
    Action<int, int> OnWholeDownloadProceeded { get; set; }

    /// <summary>
    /// あるファイルに対する、ダウンロード処理の一部が終了したタイミングで発行するイベントです
    ///<value>現在、ダウンロード中のファイルのダウンロード完了率</value> 
    /// </summary>
    Action<float> OnUnitFileDowloadProceeded { get; set; }

    /// <summary>
    /// ダウンロードおよび書き込み処理が全て終了したタイミングで発行するイベントです
    /// </summary>
    Action OnDownloadFinished { get; set; }

    /// <summary>
    /// あるファイルに対して、ダウンロード時にエラーが発生した事を知らせるイベントです
    /// </summary>
    Action OnErrorOccured { get; set; }

    /// <summary>
    /// ダウンロード先のURLとファイル名、リソースバージョンを指定するためのメソッドです。または、要求するファイル名を検出してダウンロードするパターンの初期化にも使用します。
    /// </summary>
    /// <param name="ResourceVersion">リソースのバージョン、アセットバンドル名に記す識別情報</param>
    /// <param name="BaseUrl">ダウンロード先のURL</param>
    void Initialize(string ResourceVersion, string BaseUrl);

    /// <summary>
    /// ダウンロードを開始するためのメソッドです。
    /// </summary>
    void StartDownloadProcess();

    /// <summary>
    /// ダウンロードを終了させるためのメソッドです。
    /// このメソッドを呼び出した際はそれ以降のダウンロード処理は行われません。
    /// </summary>
    void CloseDownloadProcess();
}
