/// <summary>
/// 暗号化することができるデータクラスであることを示すインターフェースです
/// </summary>
public interface IBuiltinCryptable
{
    /// <summary>
    /// 暗号化のソースファイルのパスを指定します
    /// 正式なシーケンス処理では未定義でも構いません
    /// 内部的にはパスを使用して暗号化処理を行います
    /// </summary>
    /// <value>ソースファイルのパス</value>
    string SourcePath { get; set; }

    /// <summary>
    /// 暗号化後のデータの保存ディレクトリへのパスを指定します
    /// </summary>
    /// <value>暗号化後のデータのパス</value>
    string CryptOutputPath { get; set; }
}
