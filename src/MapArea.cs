/*
 * Animates one area on the level map. It pops the area in from zero scale, then either plays the
 * trail sprites and shows the position marker for the newest area, or steps the star image up to a
 * star index, with each stage chained through coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapArea : MonoBehaviour
{
    public Image starHolder;
    public Image trail;
    public Image positionIcon;
    public List<Sprite> stars = new List<Sprite>();
    public List<Sprite> trails = new List<Sprite>();
    public void SetUp(int starNum, bool newest)
    {
        // StartCoroutine fails on an inactive object, so an inactive area is left unanimated.
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            StartCoroutine(DoSetUp(starNum, newest));
        }
    }    
    IEnumerator DoSetUp(int starNum, bool newest)
    {
        // Reset to full size first, because ScaleFrom tweens from zero back to the current scale.
        transform.localScale = new Vector3(1, 1, 1);
        Hashtable h = new Hashtable();
        h.Add("scale", new Vector3(0, 0, 0));
        h.Add("time", 1f);
        h.Add("easetype", "easeOutBack");
        iTween.ScaleFrom(gameObject, h);
        yield return new WaitForSeconds(1f);
        Items(starNum, newest);
    }
    private void Items(int starNum, bool newest)
    {
        if (trail != null)
        {
            trail.gameObject.SetActive(true);
        }
        if (newest)
        {
            positionIcon.gameObject.SetActive(true);
            StartCoroutine(DoTrail());
        }else
        {
            StartCoroutine(SetStar(starNum));
        }
    }

    IEnumerator SetStar(int starNum)
    {
        if(starHolder == null)
        {
            yield break;
        }
        // Shows stars[0] through stars[starNum], half a second apart; starNum 2 ends on stars[2].
        for(int i = 0; i <= starNum; i++)
        {
            starHolder.sprite = stars[i];
            yield return new WaitForSeconds(.5f);
        }
    }
    IEnumerator DoTrail()
    {
        if (trail == null)
        {
            yield break;
        }
        for (int i = 0; i < trails.Count; i++)
        {
            trail.sprite = trails[i];
            yield return new WaitForSeconds(.2f);
        }
    }
}
