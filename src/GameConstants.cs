/// <summary>
/// Holds a fixed platform string and a writable debug flag, on by default.
/// </summary>
public static class GameConstants
{
    public const string app_platform = "Android";

    public static bool VERBOSE_DEBUGGING = true;
}
