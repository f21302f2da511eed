/// <summary>
/// Stamina rules: the cap, and the minutes one point takes to come back.
/// </summary>
public static class SYNONIAGameParameters
{
    public const int MaxTiLi = 10;
    public const int RecoverTiLiTime = 5;
}
