// Stand-in for the TapticEngine haptics plugin (global namespace): nothing vibrates; each trigger
// is recorded, by name, in Triggered.
using System.Collections.Generic;

public static class TapticEngine
{
    /// <summary>Host side: the triggers called, in order ("Warning", "Error", "Success", "Light",
    /// "Medium", "Heavy", "SelectionChange").</summary>
    public static readonly List<string> Triggered = new List<string>();

    public static void TriggerWarning() => Triggered.Add("Warning");
    public static void TriggerError() => Triggered.Add("Error");
    public static void TriggerSuccess() => Triggered.Add("Success");
    public static void TriggerLight() => Triggered.Add("Light");
    public static void TriggerMedium() => Triggered.Add("Medium");
    public static void TriggerHeavy() => Triggered.Add("Heavy");
    public static void TriggerSelectionChange() => Triggered.Add("SelectionChange");
}
