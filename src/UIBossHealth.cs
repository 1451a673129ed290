using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's health bar, its health as text and the swamp boss's living flowers.
/// </summary>
public class UIBossHealth : MonoBehaviour
{
    public static UIBossHealth instance;

    public GameObject obj;
    public Slider healthBar;
    public Text amount;
    public List<GameObject> flowers = new List<GameObject>();

    public void Awake()
    {
        instance = this;
    }

    public void SetAmount(string text)
    {
        amount.text = text;
    }

    public void FlowerCount(int count)
    {
        for (int i = 0; i < flowers.Count; i++)
            flowers[i].SetActive(i < count);
    }

    public void HideFlowers()
    {
        FlowerCount(0);
    }
}
