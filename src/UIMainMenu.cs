/*
 * Main menu whose listeners are attached in OnAwake: Play shows the setup screen through the UI
 * manager, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : UIBaseScreen
{
    [SerializeField] private Button playBtn;
    [SerializeField] private Button quitBtn;

    protected override void OnAwake()
    {
        playBtn.onClick.AddListener(OnPlay);
        quitBtn.onClick.AddListener(OnQuit);
    }

    private void OnPlay()
    {
        Singleton<UIManager>.Instance.Show<UISetup>();
    }

    private void OnQuit()
    {
        Application.Quit();
    }

}
