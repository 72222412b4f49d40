using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // Reading Instance first sets _instance when empty; duplicates are destroyed but OnAwake
        // still runs on them.
        if (Instance != this)
        {
            Destroy(gameObject);
        }

        OnAwake();
    }

    protected abstract void OnAwake();
}
