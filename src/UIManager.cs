using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Holds one instance of each UI screen found under this object and keeps them alive across scene
/// loads.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    // Diccionario que guarda todas las pantallas de UI posible y las mantiene durante toda la partida.
    Dictionary<System.Type, UIBaseScreen> screens = new Dictionary<System.Type, UIBaseScreen>();

    // Pantalla de UI activa actualmente.
    UIBaseScreen currentScreen;

    protected override void OnAwake()
    {
        // Evitamos que se destruya el manejador de UI al cambiar de escena y buscamos todas las pantallas de la escena actual.
        DontDestroyOnLoad(gameObject);
        SetScreens();
        // Start runs once, so each scene load shows its screen again.
        SceneManager.sceneLoaded += (scene, mode) => Start();
    }

    void SetScreens()
    {
        // Recuperamos todas las pantallas hijas del manejador UI y guardamos una referencia a cada una dentro del diccionario screens.
        UIBaseScreen[] screensArray = GetComponentsInChildren<UIBaseScreen>();

        foreach (var screen in screensArray)
        {
            // Keyed by concrete type, so two child screens of the same class make Add throw and
            // stop registration.
            screens.Add(screen.GetType(), screen);
            // Desactivamos la pantalla despues de guardar la referencia.
            screen.gameObject.SetActive(false);
        }
    }

    public void Show<T>() where T : UIBaseScreen
    {
        // Primero cerramos la pantalla activa para poder mostrar la nueva pantalla.
        if (currentScreen != null)
        {
            // The old screen is closed even when T is not registered, leaving no screen open.
            currentScreen.Close();
        }

        if (!screens.ContainsKey(typeof(T)))
        {
            // An unregistered type leaves currentScreen pointing at the screen just closed.
            return;
        }

        currentScreen = screens[typeof(T)];

        // Mostramos la pantalla nueva pasada como argumento a la funcion.
        currentScreen.Open();
    }

    void Start()
    {
        // Scene 0 shows the main menu and scene 1 the game screen; any other build index shows
        // nothing.
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            // Mostrar en HUD el menú si se carga el main, o la UI del juego si se carga Game.
            case 0:
                Show<UIMainMenu>();
                break;
            case 1:
                Show<UIGame>();
                break;
            default:
                break;
        }
    }
}
