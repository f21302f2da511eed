/// <summary>
/// The ten maps in SceneManager's order, then the boss and endless battles.
/// </summary>
public enum LevelSceneType
{
    LevelScene_ChengShi,
    LevelScene_ShaMo,
    LevelScene_SenLin,
    LevelScene_XueDi,
    LevelScene_CaoYuan,
    LevelScene_KuangDong,
    LevelScene_ShaTan,
    LevelScene_TianKong,
    LevelScene_XuanYa,
    LevelScene_ErWei,
    LevelScene_Boss,
    LevelScene_Endless
}
