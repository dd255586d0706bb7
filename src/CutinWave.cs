/*
 * Wave-start cut-in whose number is a sprite: wave 2 loads T_CutinWaveText_5_2 from the CutinWave
 * folder.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// WAVEが始まる
/// </summary>
public class CutinWave : BaseCutin
{
    [SerializeField] private Image WaveNumImage;
    public void Init(int WaveCount)
    {
        WaveNumImage.sprite = GRResourceCommon.LoadSprite("Textures/Cutin/CutinWave/T_CutinWaveText_5_" + WaveCount);
    }
}
