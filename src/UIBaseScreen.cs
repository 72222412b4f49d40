using UnityEngine;

/// <summary>
/// Base of every UI screen that UIManager keeps: shows and hides the screen's object.
/// </summary>
public abstract class UIBaseScreen : MonoBehaviour
{
    protected virtual void Awake()
    {
        OnAwake();
    }

    protected abstract void OnAwake();

    public void Open()
    {
        // Activar el objeto lanza OnEnable cada vez que se abre la pantalla.
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
