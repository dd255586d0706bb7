//屋外チュートリアルの段階
public enum OutGameTutorialPhase
{
    /// <summary>
    /// Phases take consecutive explicit values 0 to 3, written in hex.
    /// </summary>
    Power1 = 0x00,
    Power2 = 0x01,
    Toppa = 0x02,
    Allocation = 0x03
}
