using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's texts in the chosen language (the saved "Language", English by default), read from
/// the text asset Resources/Languages/<language>; a language without one shows the keys.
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
        TextAsset asset = Resources.Load<TextAsset>("Languages/" + language);
        texts = asset ? JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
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
