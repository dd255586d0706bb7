public enum SkillTarget
{
    All, // 攻撃スキル -> 敵チーム、防御スキル -> 味方チーム、状態異常回復スキル -> 問わず
    Inside,
    Outside,
}
