/*
 * Serializable gimmick effect row whose string Param is also read as an int through IntParam,
 * which parses it once and caches the result.
 */
using System;

/// <summary>
/// ギミック効果情報のEntity.
/// </summary>
[Serializable]
public class GimmickEffectEntity : GREntityMaster
{
    public static string TableName = "gimmick_effect";
    public int Id;
    public int GimmickEffectId;

    /// <summary> 効果enum </summary>
    public string Effect;

    /// <summary> パラメータ </summary>
    public string Param;

    int? _IntParamChache;

    /// <summary>
    /// パラメータをintにしたもの.
    /// </summary>
    public int IntParam
    {
        get
        {
            // The parse runs only on the first read; "12" gives 12, and a null or non-numeric
            // Param caches 0, which later Param changes do not replace.
            if( !_IntParamChache.HasValue ) {
                int param = 0;
                if( int.TryParse(Param, out param) ) {
                    _IntParamChache = param;
                }else{
                    _IntParamChache = 0;
                }
            }
            return _IntParamChache.Value;
        }
    }
}
