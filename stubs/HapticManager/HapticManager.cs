// Stand-in for the HapticManager plug-in (iOS haptic generators): the last impact is recorded.
public static class HapticManager
{
    public static string LastImpact { get; private set; }

    public static void SetupHapticGenerators() { }

    public static void TriggerImpactHeavy() { LastImpact = "Heavy"; }

    public static void TriggerImpactMedium() { LastImpact = "Medium"; }

    public static void TriggerSelectionChange() { LastImpact = "Selection"; }

    public static void ReleaseHapticGenerators() { }
}
