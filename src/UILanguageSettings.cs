using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The language choice: saves the chosen language and shows it selected.
/// </summary>
public class UILanguageSettings : MonoBehaviour
{
    public static UILanguageSettings instance;

    public List<UILanguageName> languages = new List<UILanguageName>();

    public void Awake()
    {
        instance = this;
    }

    public void OnSelectLanguage(UILanguageName name)
    {
        PlayerPrefs.SetString("Language", name.language);
        LanguageManager.instance.Load(name.language);
        foreach (UILanguageName l in languages)
            l.Selected(l == name);
    }
}
