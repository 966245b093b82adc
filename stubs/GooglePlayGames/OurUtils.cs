// Stand-in for Google Play Games' GooglePlayGames.OurUtils.Logger (compile-only): the alias target in src's
// SDK fragment GooglePlayGames/ReportProgress.cs.
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
    }
}
