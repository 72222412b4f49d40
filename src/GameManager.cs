using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the match with the players chosen on the setup screen and ends it when one player owns
/// every home.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    [SerializeField] private PlayerController playerPrefab;
    [SerializeField] private Transform[] spawnPoints;
    [SerializeField] private Color[] playerColors;

    protected override void OnAwake()
    {

    }

    void Start()
    {
        for (int i = 0; i < GameData.ActivePlayers; i++)
        {
            PlayerController player = Instantiate(playerPrefab, spawnPoints[i].position, spawnPoints[i].rotation);
            // IncreaseHealth solo cura objetos llamados exactamente "Player".
            player.name = "Player";
            // InitPlayer must run before the player's Start, which reads PlayerId.
            player.InitPlayer(i, playerColors[i]);
        }
    }

    public void AreAllHomesOwnedByOnePlayer(PlayerController player)
    {
        foreach (Home home in FindObjectsOfType<Home>())
        {
            if (home.OwningPlayer != player)
            {
                return;
            }
        }

        Debug.Log("Player " + (player.PlayerId + 1) + " wins! Color: " + player.PlayerColor);

        // Vuelve al menú principal para preparar otra partida.
        SceneManager.LoadScene(0);
    }
}
