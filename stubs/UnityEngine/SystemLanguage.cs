// Stand-in for Unity's SystemLanguage (the languages src/ names).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        French,
        German,
        Spanish
    }
}
