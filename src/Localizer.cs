/*
 * Loads a JSON string table for the device's system language on Awake, falling back to English for
 * any other language. The table is exposed through static members shared by all callers. getString
 * logs and returns an empty string when the lookup throws, such as for a missing key or a table
 * that was never loaded.
 */
using UnityEngine;
using LitJson;

public class Localizer : MonoBehaviour
{


    public SystemLanguage activeLanguage;

    public TextAsset EnglishDictionaryTxtAsset;
    public TextAsset SpanishDictionaryTxtAsset;
    public TextAsset FrenchDictionaryTxtAsset;
    public TextAsset GermanDictionaryTxtAsset;


    private string EnglishDictionary;
    private string SpanishDictionary;
    public static JsonData englishStrings;
    public static JsonData spanishStrings;

    public static JsonData strings;

    void Awake()
    {
        loadDictionaries();
    }

    void loadDictionaries()
    {
        string resultado = string.Empty;
        // The language always comes from the OS here, overriding any value set in the Inspector.
        activeLanguage = Application.systemLanguage;
        switch (activeLanguage)
        {
            case SystemLanguage.English:
                resultado = EnglishDictionaryTxtAsset.text;
                break;
            case SystemLanguage.French:
                resultado = FrenchDictionaryTxtAsset.text;
                break;
            case SystemLanguage.German:
                resultado = GermanDictionaryTxtAsset.text;
                break;
            case SystemLanguage.Spanish:
                resultado = SpanishDictionaryTxtAsset.text;
                break;
            default:
                resultado = EnglishDictionaryTxtAsset.text;
                break;
        }
        // This replaces the static table, so the last Localizer to awake decides the language for
        // every caller.
        strings = JsonMapper.ToObject(resultado);
    }

    public static string getString(string key)
    {
        string resultado = string.Empty;
        try
        {
            resultado = strings[key].ToString();
        }
        catch
        {
            Debug.Log("Key not present in dictionary - " + key);
        }
        return resultado;
    }
}
