// Stand-in for OpenIAB's OptionsVerifyMode.
namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_SKIP
    }
}
