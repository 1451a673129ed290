/*
 * Moves a CanvasGroup's alpha to 1 or 0, either at once or over time through a coroutine; each new
 * fade stops the one that is running.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a CanvasGroup in or out over a time, 0.5 s when none is given.
/// </summary>
public class CanvasFade : MonoBehaviour
{
    public CanvasGroup group;
    public float defaultTime = 0.5f;

    public void FadeIn()
    {
        FadeIn(defaultTime);
    }

    public void FadeIn(float time)
    {
        Fade(1f, time);
    }

    public void FadeOut()
    {
        FadeOut(defaultTime);
    }

    public void FadeOut(float time)
    {
        Fade(0f, time);
    }

    void Fade(float to, float time)
    {
        if (!group)
            group = GetComponent<CanvasGroup>();
        StopAllCoroutines();
        // A zero or negative time, or an inactive object that cannot run coroutines, sets the
        // alpha at once.
        if (time <= 0f || !gameObject.activeInHierarchy)
        {
            group.alpha = to;
            return;
        }
        StartCoroutine(DoFade(to, time));
    }

    IEnumerator DoFade(float to, float time)
    {
        float from = group.alpha;
        // Lerps from the starting alpha each frame, then lands exactly on the target.
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(from, to, t / time);
            yield return null;
        }
        group.alpha = to;
    }
}
