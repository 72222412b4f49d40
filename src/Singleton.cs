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
        // Reading Instance first sets _instance when empty; a duplicate is destroyed and skips
        // OnAwake.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        OnAwake();
    }

    protected abstract void OnAwake();
}
