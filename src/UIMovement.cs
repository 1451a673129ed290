/*
 * Animates pickup icons across a UI canvas, from the world point where an item was collected to a
 * fixed HUD target. Each public Show method either starts a matching Do coroutine or, when effects
 * are off, reports the amount to UIManager at once. Every coroutine runs the same steps in order:
 * wait 0.1 s, take a pooled icon, stamp its count, parent it to itemCanvas, place it with
 * GetPosition, then start an iTween move. That move's oncomplete message goes to this GameObject
 * with the icon as its parameter. Whether effects, and the pools behind them, are on depends on
 * the saved quality setting read in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMovement : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static UIMovement instance;
    /// <summary>
    /// Set true by each coroutine and by ShowMoneyIcon when an icon launches.
    /// </summary>
    public bool moving;
    public GameObject coinObj;
    /// <summary>
    /// Every Show method except ShowXp and ShowToken overwrites this with the caller's transform,
    /// but the coroutines use the position copied at the call, not this field.
    /// </summary>
    public Transform coinStartLocation;
    public Transform coinEndLocation;
    public Transform keyEnd;

    public Transform ammoEndLocation;
    public Transform healthpackLocation;
    public Transform grenadeEndLocation;

    public Transform tokenEndpoint;
    public Transform xpEndPoint;

    public Transform itemCanvas;
    public RectTransform canvas;

    public GameObject moneyIcon;

    /// <summary>
    /// Holds the count of the most recently launched icon only; overlapping launches overwrite it,
    /// so each icon's own amount is kept on its UIMovementItem.
    /// </summary>
    int numberReturned;

    //pickups
    public GameObject pistolAmmo;
    public GameObject assaultAmmo;
    public GameObject pulseAmmo;
    public GameObject shotGunAmmo;
    public GameObject smgAmmo;
    public GameObject launcherAmmo;
    public GameObject grenadeAmmo;
    public GameObject healthPack;
    public GameObject token;
    public GameObject xp;
    public GameObject xpBoosted;
    public GameObject keyObj;

    /// <summary>
    /// Half the screen size in pixels. GetPosition recomputes these on every call, so the values
    /// set in Start only hold until the first placement.
    /// </summary>
    public float hightOffset;
    public float widthOffset;
    public RectTransform parentRect;

    /// <summary>
    /// Canvas rect size. Start reads it from canvas, but GetPosition overwrites it from itemCanvas.
    /// </summary>
    public float parentWidth;
    public float parentHeight;

    /// <summary>
    /// When false, most pickups skip the animation and are credited straight away.
    /// </summary>
    public bool showFX;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Effects are on only when the stored value is exactly 10 or the key is missing. A stored
        // 5, for example, turns them off.
        if (PlayerPrefs.GetInt("Quality", 10) == 10)
        {
            showFX = true;
        }
        else
        {
            showFX = false;
        }

        widthOffset = Screen.width * 0.5f;
        hightOffset = Screen.height * 0.5f;
        parentWidth = canvas.GetComponent<RectTransform>().rect.width;
        parentHeight = canvas.GetComponent<RectTransform>().rect.height;

        // Pools are created only with effects on. keyObj and moneyIcon are not among them.
        if (showFX)
        {
            ObjectPool.instance.CreateNewPool(pistolAmmo, 10);
            ObjectPool.instance.CreateNewPool(assaultAmmo, 10);
            ObjectPool.instance.CreateNewPool(pulseAmmo, 10);
            ObjectPool.instance.CreateNewPool(shotGunAmmo, 10);
            ObjectPool.instance.CreateNewPool(smgAmmo, 10);
            ObjectPool.instance.CreateNewPool(launcherAmmo, 10);
            ObjectPool.instance.CreateNewPool(grenadeAmmo, 10);
            ObjectPool.instance.CreateNewPool(healthPack, 10);
            ObjectPool.instance.CreateNewPool(xp, 10);
            ObjectPool.instance.CreateNewPool(token, 10);
            ObjectPool.instance.CreateNewPool(xpBoosted, 10);
            ObjectPool.instance.CreateNewPool(coinObj, 10);
        }
    }

    /// <summary>
    /// The icon starts where start is at this call, whatever happens to it or to other pickups
    /// during the coroutine's 0.1 s wait.
    /// </summary>
    public void ShowCoins(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoCoins(numberNeeded, start.position));
            coinStartLocation = start;
        }
        else
        {
            // With effects off the amount reaches UIManager immediately, with no icon and no 0.1 s
            // delay.
            UIManager.instance.CoinArrived(numberNeeded);
        }
    }

    public void ShowKey(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoKey(numberNeeded, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.KeyArrived(numberNeeded);
        }
    }

    /// <summary>
    /// The ammo Show methods differ only in prefab and in the ammo key sent to UIManager when
    /// effects are off. With effects on, DoAmmo sends every type to ammoEndLocation.
    /// </summary>
    public void ShowAmmoPistol(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoAmmo(numberNeeded, pistolAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.AmmoArrived(numberNeeded, "Ammo_Pistol");
        }
    }

    public void ShowAmmoSMG(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoAmmo(numberNeeded, smgAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.AmmoArrived(numberNeeded, "Ammo_SMG");
        }
    }

    public void ShowAmmoLauncher(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoAmmo(numberNeeded, launcherAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.AmmoArrived(numberNeeded, "Ammo_Launcher");
        }
    }

    public void ShowAmmoPulse(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoAmmo(numberNeeded, pulseAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.AmmoArrived(numberNeeded, "Ammo_Pulse");
        }
    }

    public void ShowAmmoAssault(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoAmmo(numberNeeded, assaultAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.AmmoArrived(numberNeeded, "Ammo_Assault");
        }
    }

    public void ShowAmmoShotgun(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoAmmo(numberNeeded, shotGunAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.AmmoArrived(numberNeeded, "Ammo_Shotgun");
        }
    }

    /// <summary>
    /// Grenades use their own coroutine so they can fly to grenadeEndLocation and name a separate
    /// completion method.
    /// </summary>
    public void ShowAmmoGrenade(int numberNeeded, Transform start)
    {
        if (showFX)
        {
            StartCoroutine(DoGrenade(numberNeeded, grenadeAmmo, start.position));
            coinStartLocation = start;
        }
        else
        {
            UIManager.instance.GrenadeArrived(numberNeeded);
        }
    }

    /// <summary>
    /// Unlike most Show methods this ignores showFX, so a health pickup always goes through
    /// DoHealthPack.
    /// </summary>
    public void ShowHealthPack(int numberNeeded, Transform start)
    {
        StartCoroutine(DoHealthPack(numberNeeded, healthPack, start.position));
        coinStartLocation = start;
    }

    /// <summary>
    /// Takes a Vector3 rather than a Transform, so coinStartLocation is left alone. boosted only
    /// chooses which prefab is drawn.
    /// </summary>
    public void ShowXp(int numberNeeded, Vector3 start, bool boosted)
    {
        if (showFX)
        {
            StartCoroutine(DoXp(numberNeeded, start, boosted));
        }
        else
        {
            UIManager.instance.XPArrived(numberNeeded);
        }
    }

    /// <summary>
    /// Like ShowHealthPack, this always starts the coroutine whatever showFX is.
    /// </summary>
    public void ShowToken(int numberNeeded, Vector3 start)
    {
        StartCoroutine(DoToken(numberNeeded, start));
    }

    IEnumerator DoXp(int numberNeeded, Vector3 sPos, bool boosted)
    {
        // sPos is a Vector3 copied when the coroutine started, so moving the source object during
        // this wait does not move the icon.
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = null;

        if (boosted)
        {
            g = ObjectPool.instance.GetAnObject(xpBoosted, 10);
        }
        else
        {
            g = ObjectPool.instance.GetAnObject(xp, 10);
        }
        g.SetActive(true);

        // The amount is stored on the icon itself, because the icon is the only value iTween
        // passes to the completion method.
        g.GetComponent<UIMovementItem>().count = numberNeeded;
        // SetParent keeps world scale by default, which can leave an odd local scale under the
        // canvas, so the scale is reset to 1 right after.
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        // Waits one fixed step after reparenting before placement reads the canvas rect.
        yield return new WaitForFixedUpdate();

        GetPosition(g.GetComponent<RectTransform>(), sPos);

        // iTween moves from wherever the icon is when MoveTo is called, so the placement from
        // GetPosition must take effect before the tween starts.
        yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", xpEndPoint.position);
        // XP and token icons use a longer random flight of 0.85 to 1.5 s. Several icons launched
        // together therefore arrive at staggered times.
        hash.Add("time", Random.Range(0.85f, 1.5f));
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "XPArrived");
        hash.Add("oncompleteparams", g);
        // easeInBack first pulls the icon slightly backward, then accelerates it into the target.
        hash.Add("easetype", "easeInBack");
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// Same sequence as DoXp, using the token prefab and tokenEndpoint.
    /// </summary>
    IEnumerator DoToken(int numberNeeded, Vector3 sPos)
    {
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = ObjectPool.instance.GetAnObject(token, 10);
        g.SetActive(true);

        g.GetComponent<UIMovementItem>().count = numberNeeded;
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForFixedUpdate();

        GetPosition(g.GetComponent<RectTransform>(), sPos);

        yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", tokenEndpoint.position);
        hash.Add("time", Random.Range(0.85f, 1.5f));
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "TokenArrived");
        hash.Add("oncompleteparams", g);
        hash.Add("easetype", "easeInBack");
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// Coins, keys, ammo, health and grenades share this shorter 0.5 to 0.75 s flight and iTween's
    /// default ease, since no easetype is given.
    /// </summary>
    IEnumerator DoCoins(int numberNeeded, Vector3 sPos)
    {
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = ObjectPool.instance.GetAnObject(coinObj, 10);
        g.SetActive(true);

        g.GetComponent<UIMovementItem>().count = numberNeeded;
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForFixedUpdate();
        GetPosition(g.GetComponent<RectTransform>(), sPos);
            yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", coinEndLocation.position);
        hash.Add("time", Random.Range(0.5f, 0.75f));
        hash.Add("oncompletetarget", gameObject);
        // iTween sends this method name to oncompletetarget and passes the icon g as its argument.
        hash.Add("oncomplete", "CoinArrived");
        hash.Add("oncompleteparams", g);
        iTween.MoveTo(g, hash);
    }

    IEnumerator DoKey(int numberNeeded, Vector3 sPos)
    {
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = ObjectPool.instance.GetAnObject(keyObj, 10);
        g.SetActive(true);

        g.GetComponent<UIMovementItem>().count = numberNeeded;
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForFixedUpdate();
        GetPosition(g.GetComponent<RectTransform>(), sPos);
        yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", keyEnd.position);
        hash.Add("time", Random.Range(0.5f, 0.75f));
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "KeyArrived");
        hash.Add("oncompleteparams", g);
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// ammoObj decides only the icon's look. All ammo types share ammoEndLocation and the
    /// AmmoArrived completion.
    /// </summary>
    IEnumerator DoAmmo(int numberNeeded, GameObject ammoObj, Vector3 sPos)
    {
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = ObjectPool.instance.GetAnObject(ammoObj, 10);
        g.SetActive(true);

        g.GetComponent<UIMovementItem>().count = numberNeeded;
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForFixedUpdate();

        GetPosition(g.GetComponent<RectTransform>(), sPos);

        yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", ammoEndLocation.position);
        hash.Add("time", Random.Range(0.5f, 0.75f));
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "AmmoArrived");
        hash.Add("oncompleteparams", g);
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// Same sequence as DoAmmo, ending at healthpackLocation with HealthArrived.
    /// </summary>
    IEnumerator DoHealthPack(int numberNeeded, GameObject healthObj, Vector3 sPos)
    {
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = ObjectPool.instance.GetAnObject(healthObj, 10);
        g.SetActive(true);

        g.GetComponent<UIMovementItem>().count = numberNeeded;
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForFixedUpdate();

        GetPosition(g.GetComponent<RectTransform>(), sPos);

        yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", healthpackLocation.position);
        hash.Add("time", Random.Range(0.5f, 0.75f));
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "HealthArrived");
        hash.Add("oncompleteparams", g);
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// Same sequence as DoAmmo, ending at grenadeEndLocation with GrenadeArrived.
    /// </summary>
    IEnumerator DoGrenade(int numberNeeded, GameObject ammoObj, Vector3 sPos)
    {
        yield return new WaitForSeconds(0.1f);
        moving = true;

        numberReturned = numberNeeded;

        GameObject g = ObjectPool.instance.GetAnObject(ammoObj, 10);
        g.SetActive(true);

        g.GetComponent<UIMovementItem>().count = numberNeeded;
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForFixedUpdate();

        GetPosition(g.GetComponent<RectTransform>(), sPos);

        yield return new WaitForFixedUpdate();

        Hashtable hash = new Hashtable();
        hash.Add("position", grenadeEndLocation.position);
        hash.Add("time", Random.Range(0.5f, 0.75f));
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "GrenadeArrived");
        hash.Add("oncompleteparams", g);
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// Runs synchronously, with no wait before placement, and places the icon at start.
    /// </summary>
    public void ShowMoneyIcon(Transform start)
    {
        moving = true;
        GameObject g = ObjectPool.instance.GetAnObject(moneyIcon, 10);
        g.SetActive(true);
        g.transform.SetParent(itemCanvas);
        g.transform.localScale = new Vector3(1, 1, 1);
        GetPosition(g.GetComponent<RectTransform>(), start.position);

        Hashtable hash = new Hashtable();
        // The target is the icon's own world position offset by (-2, 2, 0), so the icon drifts up
        // and left instead of heading to a HUD point.
        hash.Add("position", g.transform.position + new Vector3(-2,2,0));
        hash.Add("time", Random.Range(0.5f, 0.75f));
        hash.Add("oncompletetarget", gameObject);
        // MoneyComplete returns the icon to the pool once the drift ends.
        hash.Add("oncomplete", "MoneyComplete");
        hash.Add("oncompleteparams", g);
        iTween.MoveTo(g, hash);
    }

    /// <summary>
    /// The completion target for ShowMoneyIcon; it receives the icon through oncompleteparams.
    /// </summary>
    public void MoneyComplete(GameObject money)
    {
        ObjectPool.instance.ReturnAnObject(money);
    }

    /// <summary>
    /// Converts a world point into an anchoredPosition on itemCanvas. In effect it computes
    /// (screenPixel / screenSize - 0.5) * canvasSize, which is the offset from the canvas centre in
    /// canvas units.
    /// </summary>
    public void GetPosition(RectTransform t, Vector3 start)
    {
        // Gives pixels with the origin at the bottom-left of the screen.
        Vector3 screenPoint = CameraFollow.instance.myCam.WorldToScreenPoint(start);

        widthOffset = Screen.width * 0.5f;
        hightOffset = Screen.height * 0.5f;
        parentWidth = itemCanvas.GetComponent<RectTransform>().rect.width;
        parentHeight = itemCanvas.GetComponent<RectTransform>().rect.height;

        // Worked example on a 1920x1080 screen with a 1600x900 canvas. A point at screen (960,
        // 540) gives x = (960 + 960) / 1920 * 1600 - 1600 = 0 and y = 0, which is the centre. A
        // point at screen (1920, 1080) gives (800, 450), which is half the canvas size.
        screenPoint.x += widthOffset;
        screenPoint.y += hightOffset;

        screenPoint.x = screenPoint.x / Screen.width;
        screenPoint.y = screenPoint.y / Screen.height;

        screenPoint.x = (screenPoint.x * parentWidth) - parentWidth;
        screenPoint.y = (screenPoint.y * parentHeight) - parentHeight;
        t.anchoredPosition = new Vector2(screenPoint.x, screenPoint.y);
        // Clears any depth left by reparenting so the icon sits flat on the canvas plane.
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0);
    }
}
