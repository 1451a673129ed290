/*
 * One goal row on the results panel. SetUp shows a final state, while SetUpForAnimation hides the
 * star so that DoAnimation can reveal it later with particles, a scale pop and an optional
 * repeating bounce.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIGoalItem : MonoBehaviour {
    public Text title;
    public GameObject star;
    public ParticleSystem starParticle;

    public GameObject bounce;

    public void SetUp(string titleText, bool complete)
    {
        title.text = titleText;
        star.gameObject.SetActive(complete);
    }

    /// <summary>
    /// The complete argument is not used; the star always starts hidden here.
    /// </summary>
    public void SetUpForAnimation(string titleText, bool complete)
    {
        title.text = titleText;
        star.SetActive(false);
    }

    public void DoAnimation()
    {
        star.SetActive(true);
        starParticle.Play();

        Hashtable hash = new Hashtable();
        hash.Add("scale", new Vector3(0f, 0f, 0f));
        hash.Add("time", .5f);
        hash.Add("easetype", "easeOutBack");
        iTween.ScaleFrom(star, hash);

        if (bounce)
        {
            bounce.SetActive(true);

            StartCoroutine(BounceText());
        }
    }

    /// <summary>
    /// Punches the bounce object once per second for as long as this component stays active.
    /// </summary>
    IEnumerator BounceText()
    {
        while (true)
        {
            Hashtable h = new Hashtable();
            h.Add("scale", new Vector3(1f, 1f, 1f));
            h.Add("time", .5f);
            h.Add("easetype", "easeOutBack");
            iTween.PunchScale(bounce, h);

            yield return new WaitForSeconds(1f);
        }
    }
}
