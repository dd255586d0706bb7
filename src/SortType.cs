public enum SortType
{
    /// <summary>
    /// None is 0, so a default SortType is None.
    /// </summary>
    None,        // 初期値
    Animal,      // けもの昇順
    Rare,        // レア昇順
    Toppa,       // 闘魂降順
    Hp,          // HP降順
    Attack,      // 攻撃力降順
    Speed,       // 速度降順
    Weight,      // 重さ降順
    Luck,        // 運降順
    Get,         // ゲットした順
    Level        // レベル順
}
