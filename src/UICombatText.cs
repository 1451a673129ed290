using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The numbers that pop up over the stage: damage, crits, heals and what a pickup gave.
/// </summary>
public class UICombatText : MonoBehaviour
{
    public enum PopUpTypes { damage, critDamage, playerDamage, heal, gold, ammo, dake }

    public static UICombatText instance;

    // One popup prefab (with a Text) per PopUpTypes value.
    public System.Collections.Generic.List<GameObject> popUps = new System.Collections.Generic.List<GameObject>();
    public float showTime = 1f;

    public void Awake()
    {
        instance = this;
    }

    public string SetNumber(float amount)
    {
        return Mathf.RoundToInt(amount).ToString("N0", CultureInfo.InvariantCulture);
    }

    public void ShowText(PopUpTypes type, Vector3 position, string text)
    {
        if ((int)type >= popUps.Count || !popUps[(int)type])
            return;
        GameObject popUp = ObjectPool.instance.GetAnObject(popUps[(int)type], 10, position);
        popUp.SetActive(true);
        Text label = popUp.GetComponentInChildren<Text>();
        if (label)
            label.text = text;
        ObjectPool.instance.ReturnAnObject(popUp, showTime);
    }
}
