/*
 * Shows the kill-goal counter, coloured by whether the goal is done. Each update triggers a brief
 * pulse, and the pulsing flag stops pulses from overlapping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIGoalKillCount : MonoBehaviour {
    public static UIGoalKillCount instance;

    public Text number;
    public CanvasGroup canvasgroup;
    public Color doing;
    public Color done;

    public Image killIcon;

    public bool pulsing;

	// Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void SetNumber(string num, bool complete)
    {
        number.text = num;

        if (complete)
        {
            number.color = done;
            killIcon.color = done;
        }
        else
        {
            number.color = doing;
            killIcon.color = doing;
        }

        // While a pulse is running, the text and colours still update, but no new pulse starts.
        if (!pulsing)
        {
            StartCoroutine(DoPulse());
        }
    }

    /// <summary>
    /// Puts the group at full alpha, holds for 0.1 s, then leaves it at 0.6 and clears the flag.
    /// </summary>
    IEnumerator DoPulse()
    {
        pulsing = true;

        while(canvasgroup.alpha < 1f)
        {
            canvasgroup.alpha += Time.deltaTime * 5f;
        }

        canvasgroup.alpha = 1f;

        yield return new WaitForSeconds(.1f);

        while (canvasgroup.alpha < 1f)
        {
            canvasgroup.alpha += Time.deltaTime * 5f;
        }

        canvasgroup.alpha = .6f;

        pulsing = false;
    }
}
