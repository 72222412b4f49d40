/*
 * Player-count screen where picking a count sets the active player count, highlights that button
 * and enables Start. Start loads the game scene and Back returns to the main menu. Each time the
 * screen is enabled, the selection resets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UISetup : UIBaseScreen
{
    [SerializeField] private Button[] playerAmountBtn;
    [SerializeField] private Button startBtn;
    [SerializeField] private Button backBtn;

    protected override void OnAwake()
    {
        if (backBtn != null)
        {
            backBtn.onClick.AddListener(OnBack);
        }

        for (int i = 0; i < playerAmountBtn.Length; i++)
        {
            // Copying the index gives each listener its own value; capturing i directly would make
            // every button report the final index.
            int copy = i;
            playerAmountBtn[copy]?.onClick.AddListener(() => OnPlayerAmount(copy));
        }

        if (startBtn == null)
        {
            return;
        }

        startBtn.onClick.AddListener(OnStart);
    }

    private void OnEnable()
    {
        ToggleStartButton(false);
        // -1 matches no button, so every button is dimmed.
        TogglePlayersPlayingColor(-1);
    }

    private void OnPlayerAmount(int amount)
    {
        // Buttons are zero-based, so the first button means one player.
        GameData.ActivePlayers = amount + 1;
        ToggleStartButton(true);
        TogglePlayersPlayingColor(amount);
    }

    private void OnBack() 
    {
        Singleton<UIManager>.Instance.Show<UIMainMenu>();
    }

    private void OnStart()
    {
        SceneManager.LoadScene("GameScene");
    }

    private void ToggleStartButton(bool isEnabled)
    {
        if (startBtn != null)
        {
            startBtn.GetComponent<Image>().color = isEnabled ? Color.white : Color.black;
            // Disabling the Button blocks clicks, and the black tint shows that it is off.
            startBtn.enabled = isEnabled;
        }
    }

    private void TogglePlayersPlayingColor(int index)
    {
        for (int i = 0; i < playerAmountBtn.Length; i++)
        { 
            // Unselected buttons stay white at 35% opacity.
            playerAmountBtn[i].image.color = i == index ? Color.white : new Color(1, 1, 1, 0.35f);          
        }
    }
}
