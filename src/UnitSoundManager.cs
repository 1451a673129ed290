using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's sounds. There is no sound here: it records what it played, at the saved SFX volume.
/// </summary>
public class UnitSoundManager : MonoBehaviour
{
    public enum UnitSoundType { spawn, weapon, knife, impact, death }

    public float volume;
    public List<UnitSoundType> played = new List<UnitSoundType>();

    public void Awake()
    {
        volume = PlayerPrefs.GetFloat("SFX", 1f);
    }

    public void PlayUnitSound(UnitSoundType type)
    {
        if (volume > 0)
            played.Add(type);
    }
}
