using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's texts in the chosen language (the saved "Language", English by default), read from
/// Resources/Languages/<language>.json.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;

    public string language;
    Dictionary<string, string> texts = new Dictionary<string, string>();

    public void Awake()
    {
        instance = this;
        Load(PlayerPrefs.GetString("Language", "English"));
    }

    public void Load(string newLanguage)
    {
        language = newLanguage;
        string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Languages", language + ".json");
        texts = System.IO.File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file)) : new Dictionary<string, string>();
    }

    public string GetText(string id)
    {
        return texts.ContainsKey(id) ? texts[id] : id;
    }

    public void SetText(Text text, string id)
    {
        text.text = GetText(id);
    }
}
