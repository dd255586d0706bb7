// ネイティブコールする際はここに書く

public class CommonNativePlugin
{
    // HTML参照で直接アップストア誘導処理すると、アクティビティがリセットされてしまったり挙動が変になったりしたので
    // プラグインから直接書き込むことで回避
    static public void ShowReview()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        EvvolinNativePlugin.ShowReview();
#endif
    }
}
