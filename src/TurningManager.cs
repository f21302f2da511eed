/// <summary>
/// How the road bends now: type (0 straight, 1 turn, 2 and 3 hill, above 3 both), its strength
/// cStr, and the action it stands for.
/// </summary>
public static class TurningManager
{
    public enum CurrentAction
    {
        None,
        Turn,
        Hill,
        TurnAndHill
    }

    public static int type;
    public static float cStr;
    public static CurrentAction action = CurrentAction.None;
}
