using System;

/// <summary>
/// スキル効果情報のエンティテイ.
/// </summary>
[Serializable]
public class SkillEffectEntity : GREntityMaster, ICloneable
{
    /// <summary>
    /// One skill effect, with a text parameter.
    /// </summary>
    public static string TableName = "skill_effect";
    public int Id;

    /// <summary> スキルRID("SE9999") </summary>
    public string SkillEffectId;

    /// <summary> テキスト説明 </summary>
    public string Desc;

    /// <summary> 効果の種類 </summary>
    public SkillType Type;

    /// <summary> 対象 </summary>
    public SkillTarget  Target;

    /// <summary> 範囲 </summary>
    public string Range;

    /// <summary> ターン数 </summary>
    public int Turn;

    /// <summary> パラメータ </summary>
    public string Param;

    /// <summary>
    /// Holds the parsed value after the first read.
    /// </summary>
    float? _FloatParamCache = null;

    /// <summary>
    /// FloatParam.
    /// </summary>
    /// <value>float値.</value>
    public float FloatParam{
        get{
            if( !_FloatParamCache.HasValue ){
                float param = 0f;
                // Uses the current culture, so a comma decimal separator can change the result.
                // Text that does not parse becomes 0.
                if( float.TryParse(Param, out param) ){
                    _FloatParamCache = param;
                }else{
                    _FloatParamCache = 0f;
                }
            }

            // Parsed only once.
            return _FloatParamCache.Value;
        }
    }

    /// <summary>
    /// Shallow copy.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
