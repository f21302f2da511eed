using UnityEngine;

/// <summary>
/// The loading scene's script: shows or hides the loading screen, and starts the game by asking for
/// the level-select scene.
/// </summary>
public class LoadingScript : Singleton<LoadingScript>
{
    public GameObject loadingScreen;

    void Awake()
    {
        SingletonFailure();
    }

    void Start()
    {
        Singleton<SceneManager>.GetInstance.LoadToScene(SceneType.SceneType_LevelSelect);
    }

    public void Display(bool show)
    {
        loadingScreen.SetActive(show);
    }
}
