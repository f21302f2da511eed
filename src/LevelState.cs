/// <summary>
/// A level's progress, stored as its int value: Lock 0, Open 1, Success 2.
/// </summary>
public enum LevelState
{
    Lock,
    Open,
    Success
}
