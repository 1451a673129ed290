using UnityEngine;

/// <summary>
/// The music: the track of the scene that loaded, at the saved Music volume. There is no sound
/// here: it keeps what it would play.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public string currentSceneName = string.Empty;
    public string playing = string.Empty;
    public float volume;

    public void Awake()
    {
        instance = this;
        volume = PlayerPrefs.GetFloat("Music", 1f);
    }

    public void LoadedScene(string previous, string scene)
    {
        currentSceneName = scene;
        playing = volume > 0 ? scene : string.Empty;
    }
}
