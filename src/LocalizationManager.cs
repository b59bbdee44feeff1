/*
 * Loads localization.json from Resources the first time Instance is used, keeps only its Chinese
 * or English object according to the system language, and returns strings from that object by key.
 */
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Texts from Resources localization.json, one object per language, in the system language.
/// </summary>
public class LocalizationManager
{
    public static LocalizationManager Instance { get; } = new LocalizationManager();
    public string language;
    private JSONNode values;

    private LocalizationManager()
    {
        // Every other system language falls back to English.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            language = "Chinese";
        }
        else
        {
            language = "English";
        }
        values = JSON.Parse(Resources.Load("localization").ToString())[language];
    }

    public string GetValue(string key)
    {
        return values[key];
    }
}
