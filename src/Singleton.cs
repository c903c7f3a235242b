using UnityEngine;

/// <summary>
/// Generic holder for one shared instance, created lazily on first access to Instance.
/// </summary>
public class Singleton<T> where T : MonoBehaviour
{
    private static Singleton<T> _instance;
    public static Singleton<T> Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Singleton<T>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Only an instance of this class is assigned here, never the T component itself.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }
}
