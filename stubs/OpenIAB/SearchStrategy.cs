// Stand-in for OpenIAB's SearchStrategy.
namespace OnePF
{
    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT
    }
}
