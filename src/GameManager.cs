using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a stage: its LevelInfo, pause, stopping and starting everything, and the player's death.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public delegate void StopMovement();
    public delegate void StartMovement();
    public static event StopMovement OnStop;
    public static event StartMovement OnStart;

    public LevelInfo levelInfo;
    public bool paused;
    public GameObject pauseMenu;
    public float continueDelay = 2f;

    public void Awake()
    {
        instance = this;
        levelInfo = Resources.Load<LevelInfo>("Levels/" + SceneManager.GetActiveScene().name);
    }

    public void StopEverything()
    {
        if (OnStop != null)
            OnStop();
    }

    public void StartEverything()
    {
        if (OnStart != null)
            OnStart();
    }

    public void TogglePause()
    {
        paused = !paused;
        if (pauseMenu)
            pauseMenu.SetActive(paused);
        if (paused)
            StopEverything();
        else
            StartEverything();
    }

    /// <summary>
    /// A death spends a life; the player comes back at its last safe spot after a short delay.
    /// </summary>
    public void PlayerDied()
    {
        PlayerInfo.instance.RemoveLife();
        StartCoroutine(DoContinue());
    }

    System.Collections.IEnumerator DoContinue()
    {
        yield return new WaitForSeconds(continueDelay);
        UIManager.instance.playerController.Continue();
    }
}
