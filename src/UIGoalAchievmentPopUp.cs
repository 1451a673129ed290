/*
 * Shows a short toast for a goal that was completed or failed. It fades in, pops a star, holds for
 * 1.5 s, then fades out. While one toast is playing, new requests are dropped rather than queued.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIGoalAchievmentPopUp : MonoBehaviour {
    public static UIGoalAchievmentPopUp instance;

    public CanvasGroup canvasGroup;
    public Text achtText;
    public Color colorComplete;
    public Color colorFail;

    public GameObject star;
    public GameObject failStar;

    /// <summary>
    /// Set for the whole toast; DoComplete and DoFail return at once while it is true.
    /// </summary>
    public bool showing;
    

	// Use this for initialization
	public void Awake () {
        instance = this;
	}

    public void DoComplete(string title)
    {
        if (showing)
        {
            return;
        }

        achtText.text = title;
        achtText.color = colorComplete;
        StartCoroutine(DoCompleteAnim());
    }

    public void DoFail(string title)
    {
        if (showing)
        {
            return;
        }

        achtText.text = title;
        achtText.color = colorFail;
        StartCoroutine(DoFailAnim());
    }

    IEnumerator DoCompleteAnim()
    {
        showing = true;

        star.SetActive(false);
        failStar.SetActive(false);

        // Alpha rises by 5 per second, so the fade takes about 0.2 s; it is then clamped to
        // exactly 1.
        while (canvasGroup.alpha < 1f)
        {
            canvasGroup.alpha += Time.deltaTime * 5f;
            yield return new WaitForEndOfFrame();
        }

        canvasGroup.alpha = 1f;

        star.SetActive(true);

        Hashtable h = new Hashtable();
        h.Add("scale", new Vector3(0f, 0f, 0f));
        h.Add("time", .25f);
        h.Add("easetype", "easeOutBack");
        iTween.ScaleFrom(star, h);

        yield return new WaitForSeconds(1.5f);

        while(canvasGroup.alpha > 0f)
        {
            canvasGroup.alpha -= Time.deltaTime * 5f;
            yield return new WaitForEndOfFrame();
        }

        canvasGroup.alpha = 0f;

        showing = false;
    }

    /// <summary>
    /// The fail star shows from the start. It is then scaled from full size using easeInBack, while
    /// the complete star pops up from zero.
    /// </summary>
    IEnumerator DoFailAnim()
    {
        showing = true;

        star.SetActive(false);
        failStar.SetActive(true);

        while (canvasGroup.alpha < 1f)
        {
            canvasGroup.alpha += Time.deltaTime * 5f;
            yield return new WaitForEndOfFrame();
        }

        canvasGroup.alpha = 1f;

        failStar.SetActive(true);

        Hashtable h = new Hashtable();
        h.Add("scale", new Vector3(1f, 1f, 1f));
        h.Add("time", .25f);
        h.Add("easetype", "easeInBack");
        iTween.ScaleFrom(failStar, h);

        yield return new WaitForSeconds(1.5f);

        while (canvasGroup.alpha > 0f)
        {
            canvasGroup.alpha -= Time.deltaTime * 5f;
            yield return new WaitForEndOfFrame();
        }

        canvasGroup.alpha = 0f;

        showing = false;
    }
}
