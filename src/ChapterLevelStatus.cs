/// <summary>
/// Outcome of a chapter level, passed to DataLogSDK when a round ends.
/// </summary>
public enum ChapterLevelStatus
{
    Success,
    Fail
}
