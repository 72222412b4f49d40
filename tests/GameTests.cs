/*
 * Plays the game end to end through its own controls: tests click named buttons, set input axes
 * and advance time, then check scenes, screens, players and console output. Every test shares the
 * engine's static state, so the constructor reboots it and parallel runs are switched off. Match
 * is the common way into a game: it connects pads, clicks through the main menu and setup, and
 * returns the spawned players. Logged captures whatever an action prints, for checks on messages
 * such as the win announcement.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with the example's scenes and plays through them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Host.Boot runs before every fact and no test
    /// sees another's scene or input.
    /// </summary>
    public GameTests() => Host.Boot();

    static UIBaseScreen Screen => Object.FindObjectOfType<UIBaseScreen>();

    /// <summary>
    /// Pads are connected before any click, so they are in place when the match spawns players.
    /// Sorting by PlayerId lets index 0 and 1 line up with expectations such as red then blue.
    /// </summary>
    static PlayerController[] Match(int players, int pads = 0)
    {
        Input.ConnectPads(pads);
        Host.Click("Play");
        Host.Click(players.ToString());
        Host.Click("Start");
        return Object.FindObjectsOfType<PlayerController>().OrderBy(p => p.PlayerId).ToArray();
    }

    /// <summary>
    /// Returns all text written to Console while play runs, then puts the previous writer back.
    /// </summary>
    static string Logged(Action play)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        play();
        Console.SetOut(console);
        return log.ToString();
    }

    [Fact]
    public void MainMenuQuitsAndPlayOpensSetup()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Host.Click("Quit");
        Assert.True(quit);
        Host.Click("Play");
        Assert.IsType<UISetup>(Screen);
    }

    [Fact]
    public void SetupStartWorksOnlyAfterChoosingPlayers()
    {
        Host.Click("Play");
        Host.Click("3");
        Assert.Equal(3, GameData.ActivePlayers);
        Host.Click("Back");
        Assert.IsType<UIMainMenu>(Screen);
        Host.Click("Play");
        // Going back and reopening setup means Start alone does nothing: the scene stays at build
        // index 0 until a player count is picked again.
        Host.Click("Start");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Click("2");
        Host.Click("Start");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MatchSpawnsEachChosenPlayerInItsColor()
    {
        var players = Match(2);
        Assert.Equal(new[] { "Player", "Player" }, players.Select(p => p.name));
        Assert.Equal(new[] { Color.red, Color.blue }, players.Select(p => p.GetComponent<MeshRenderer>().material.color));
        Assert.Equal(new[] { Color.red, Color.blue }, Object.FindObjectsOfType<HealthBar>().Select(h => h.bar.color));
        Assert.IsType<UIGame>(Object.FindObjectsOfType<UIBaseScreen>().Single());
    }

    [Fact]
    public void LeftStickMovesThePlayer()
    {
        var player = Match(1)[0];
        Input.SetAxis("Horizontal", 1);
        Host.Wait(0.5f);
        Assert.InRange(player.transform.position.x, -0.5f, 0);
    }

    [Fact]
    public void AimedTriggerShotHitsAnotherPlayerNotTheShooter()
    {
        var players = Match(2, pads: 2);
        Input.SetAxis("RightTrigger1", 1);
        Host.Wait(0.1f);
        // Pulling the trigger without aiming fires nothing; only once Joy X1 gives a direction
        // does a shot go out.
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Input.SetAxis("Joy X1", 1);
        Host.Wait(0.45f);
        // The second player drops from 3 to 2 while the shooter keeps all 3, so the bullet skips
        // its owner.
        Assert.Equal(new[] { 3, 2 }, players.Select(p => p.currentHp));
        Assert.Equal(2 / 3f, Object.FindObjectsOfType<HealthBar>()[1].bar.fillAmount, 3);
        // A shooter who dies holding the trigger fires again once respawned.
        players[0].OnHit(3);
        // 5.3 seconds covers the five-second respawn plus the flight of a new shot, which takes
        // the second player from 2 to 1.
        Host.Wait(5.3f);
        Assert.Equal(1, players[1].currentHp);
    }

    [Fact]
    public void DeadPlayerRespawnsAfterFiveSecondsUntilOutOfLives()
    {
        var player = Match(1)[0];
        // Three damage empties a full 3 hp: the object is deactivated and life falls from 3 to 2.
        player.OnHit(3);
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(2, player.life);
        Host.Wait(4.9f);
        Assert.False(player.gameObject.activeSelf);
        Host.Wait(0.2f);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(3, player.currentHp);
        player.OnHit(3);
        Host.Wait(5.1f);
        player.OnHit(3);
        // The third death comes with no lives left, so the object is destroyed and Unity's
        // overloaded equality reports it as null.
        Assert.True(player == null);
    }

    [Fact]
    public void DashPushesThePlayerThenCoolsDown()
    {
        var player = Match(1)[0];
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("LeftTrigger", 1);
        Host.Wait(0.25f);
        Assert.True(player.transform.position.x > 0.5f);
        Input.SetAxis("LeftTrigger", 0);
        Host.Wait(0.1f);
        Input.SetAxis("LeftTrigger", 1);
        float start = player.transform.position.x;
        Host.Wait(0.25f);
        // Pressing again only 0.1 seconds after the first dash falls within the cooldown, so the
        // second push covers less than 1 unit.
        Assert.True(player.transform.position.x - start < 1);
        // A player who dies mid-dash walks and dashes again once respawned.
        Input.SetAxis("Horizontal", 0);
        // Two still seconds let the cooldown run out before the dash that the death interrupts.
        Host.Wait(2);
        Input.SetAxis("Horizontal", 1);
        Host.Wait(0.05f);
        Input.SetAxis("LeftTrigger", 0);
        Host.Wait(0.05f);
        player.OnHit(3);
        Input.SetAxis("Horizontal", -1);
        Input.SetAxis("LeftTrigger", 1);
        Host.Wait(5.4f);
        // Ending left of -2 after respawn shows the player both walks and dashes again.
        Assert.True(player.transform.position.x < -2);
    }

    [Fact]
    public void FallingOffTheStageCostsALife()
    {
        var player = Match(1)[0];
        Input.SetAxis("Horizontal", -1);
        Host.Wait(4);
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(2, player.life);
    }

    [Fact]
    public void PickupHealsOnePointUpToTheMaximumAndIsGone()
    {
        var player = Match(1)[0];
        Input.SetAxis("Vertical", -1);
        Host.Wait(0.8f);
        Assert.Equal(3, player.currentHp);
        Assert.Single(Object.FindObjectsOfType<IncreaseHealth>());
        // At full health the pickup stays in place; after 2 damage leaves 1 hp, it heals to 2 and
        // is removed.
        player.OnHit(2);
        Host.Wait(1);
        Assert.Equal(2, player.currentHp);
        Assert.Empty(Object.FindObjectsOfType<IncreaseHealth>());
    }

    [Fact]
    public void LonePlayerCapturesAHomeThatItsOwnerLosesWhenAway()
    {
        var players = Match(2, pads: 2);
        var home = Object.FindObjectsOfType<Home>()[0];
        players[0].transform.position = players[1].transform.position = home.transform.position;
        Host.Wait(2);
        // With both players on the home it stays unowned.
        Assert.Null(home.OwningPlayer);
        players[1].transform.position = new Vector3(2, 0, 0);
        Host.Wait(2);
        Assert.Equal(players[0], home.OwningPlayer);
        players[0].transform.position = new Vector3(-2, 0, 0);
        players[1].transform.position = home.transform.position;
        // With its owner away, the other player standing on the home for 4.5 seconds takes it
        // over.
        Host.Wait(4.5f);
        Assert.Equal(players[1], home.OwningPlayer);
    }

    [Fact]
    public void OwnerOfEveryHomeWinsAndANewMatchCanStart()
    {
        var player = Match(1)[0];
        string log = Logged(() =>
        {
            foreach (var home in Object.FindObjectsOfType<Home>())
            {
                // Checking the build index before each capture shows the match only ends after the
                // last home is taken.
                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                player.transform.position = home.transform.position;
                Host.Wait(1.5f);
            }
        });
        Assert.Contains("Player 1 wins", log);
        Assert.IsType<UIMainMenu>(Screen);
        // A second match can be started from the menu the win returns to.
        Assert.Single(Match(1));
    }

    [Fact]
    public void BobShowsHatAndCapAsFlaggedAndSphereDrawsItsRadiusInBlue()
    {
        var bob = Match(1)[0].GetComponentInChildren<BobScript>();
        bob.showHat = true;
        Host.Wait(0.1f);
        Assert.Equal((true, false), (bob.hatObject.activeSelf, bob.capObject.activeSelf));
        var sphere = new GameObject("Sphere");
        sphere.AddComponent<DebugDisplaySphere>().explosionRadius = 2;
        // SendMessage calls the method by name; the logged line carries the radius and blue color.
        Assert.Contains($"radius 2, color {Color.blue}", Logged(() => sphere.SendMessage("OnDrawGizmosSelected")));
    }

    [Fact]
    public void TriggersPressAboveHalfReleaseBelowThresholdAndPadsHaveOwnAxes()
    {
        var players = Match(2, pads: 2);
        var inputs = players[0].GetComponent<ControlInputs>();
        // Each pair is a trigger value and the expected state: 0.45 from rest stays released, 0.55
        // presses, 0.4 still holds, 0.3 releases.
        foreach (var (value, pressed) in new[] { (0.45f, false), (0.55f, true), (0.4f, true), (0.3f, false) })
        {
            Input.SetAxis("RightTrigger1", value);
            Input.SetAxis("LeftTrigger1", value);
            Host.Wait(0.05f);
            Assert.Equal((pressed, pressed), (inputs.RightTriggerPressed, inputs.LeftTriggerPressed));
        }
        Input.SetAxis("Horizontal2", 1);
        Host.Wait(0.5f);
        // Horizontal2 drives only the second pad, so the first player stays at -2.
        Assert.Equal(-2, players[0].transform.position.x);
        Assert.True(players[1].transform.position.x > 2.5f);
    }

    [Fact]
    public void ShowingAnUnregisteredScreenLeavesNoneOpen()
    {
        // Asking for a screen type that was never registered closes the open one and leaves none.
        Singleton<UIManager>.Instance.Show<UIBaseScreen>();
        Assert.Null(Screen);
        Singleton<UIManager>.Instance.Show<UIMainMenu>();
        Assert.IsType<UIMainMenu>(Screen);
    }
}
