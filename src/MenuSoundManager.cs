using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menus' sounds by name, at the saved SFX volume. There is no sound here: it keeps what it played.
/// </summary>
public class MenuSoundManager : MonoBehaviour
{
    public static MenuSoundManager instance;

    public List<string> played = new List<string>();

    public void Awake()
    {
        instance = this;
    }

    public void PlaySound(string name)
    {
        if (PlayerPrefs.GetFloat("SFX", 1f) > 0)
            played.Add(name);
    }
}
