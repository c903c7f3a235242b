using UnityEngine;

/// <summary>
/// Base of a component with one shared instance: the T that woke last, else one created lazily on a new
/// GameObject on first access to Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// A T placed in a scene registers itself here.
    /// </summary>
    void Awake()
    {
        _instance = this as T;
    }
}
