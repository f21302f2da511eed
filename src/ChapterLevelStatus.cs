public enum ChapterLevelStatus
{
    Start,
    Success,
    Fail
}
