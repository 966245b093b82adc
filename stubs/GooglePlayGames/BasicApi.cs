// Stand-in for Google Play Games' GooglePlayGames.BasicApi types (compile-only): named by src's SDK fragment
// GooglePlayGames/IClientImpl.cs, which nothing in the game calls.
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }

    public struct PlayGamesClientConfiguration
    {
    }
}
