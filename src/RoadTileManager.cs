using UnityEngine;

/// <summary>
/// The road under the truck, laid for the map of the current battle.
/// </summary>
public class RoadTileManager : MonoBehaviour
{
    public class SceneInfo
    {
        public string sceneName;
    }

    public static RoadTileManager instance;

    public CustomTile[] tiles;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The map's name without its prefix, for example "SenLin".
    /// </summary>
    public SceneInfo GetCurrentSceneInfo()
    {
        SceneInfo info = new SceneInfo();
        info.sceneName = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.type.ToString().Replace("LevelScene_", "");
        return info;
    }

    public void Reset()
    {
        foreach (CustomTile tile in tiles)
        {
            tile.RebuildShape(CustomTile.ShapeType.Straight);
        }
    }
}
