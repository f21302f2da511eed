using UnityEngine;

/// <summary>
/// One instance per type, kept across scenes. Subclasses call SingletonFailure in Awake and stop
/// when it returns true.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T GetInstance
    {
        get { return instance; }
    }

    /// <summary>
    /// The first instance registers itself and survives scene loads; a later one destroys its
    /// object and returns true.
    /// </summary>
    protected bool SingletonFailure()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return true;
        }
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
        return false;
    }
}
