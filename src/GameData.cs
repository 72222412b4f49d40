/// <summary>
/// Shared player count, written by the setup screen and read by Home.
/// </summary>
public static class GameData
{
    public static int ActivePlayers = 4;
}
