/// <summary>
/// Tunable values read from the settings file; each takes the new value whenever the settings
/// change.
/// </summary>
public static class GameParameters
{
    public static CloudSetting<int> bearStartHealth = new CloudSetting<int>(100, "bearStartHealth");
    public static CloudSetting<string> GPUBlacklist = new CloudSetting<string>(string.Empty, "GPUBlacklist");
    public static CloudSetting<float> truckSpeed = new CloudSetting<float>(Truck.defaultSpeed, "truckSpeed");
    public static CloudSetting<int> truckHitPoints = new CloudSetting<int>(100, "truckHitPoints");
    public static CloudSetting<int> coinStartValue = new CloudSetting<int>(0, "coinStartValue");
    public static CloudSetting<int> hideAllFB = new CloudSetting<int>(1, "hideAllFB");
}
