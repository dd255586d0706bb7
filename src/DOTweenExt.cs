/*
 * Animates an integer label, UI Text or TextMeshPro, from one value to another over a duration,
 * writing each step through a formatting function; the overload without a formatter formats with
 * ToString. The Tweener is returned so callers can chain or control it.
 */
using DG.Tweening;

public static class DOTweenExt
{
    public static Tweener DOTextInt(this UnityEngine.UI.Text text, int initialValue, int finalValue, float duration, System.Func<int, string> convertor)
    {
        // The getter always returns initialValue, so the tween starts from that value whatever the
        // label currently shows.
        return DOTween.To(() => initialValue, it =>
        {
            text.text = convertor(it);
        }, finalValue, duration);
    }

    public static Tweener DOTextInt(this TMPro.TextMeshProUGUI text, int initialValue, int finalValue, float duration, System.Func<int, string> convertor)
    {
        return DOTween.To(() => initialValue, it =>
        {
            text.text = convertor(it);
        }, finalValue, duration);
    }

    public static Tweener DOTextInt(this UnityEngine.UI.Text text, int initialValue, int finalValue, float duration)
    {
        return text.DOTextInt(initialValue, finalValue, duration, (it) => it.ToString());
    }
}
