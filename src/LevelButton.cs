using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stage's button on the map: open or locked, and the lock animation when a stage was lost.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public int level;
    public bool open;
    public Text label;
    public GameObject lockIcon;
    public Animator myAnim;
    public Button button;

    public void SetUp(int levelNumber, string title, int stars, bool isOpen, bool animateLock)
    {
        level = levelNumber;
        open = isOpen || animateLock;
        if (label && title.Length > 0)
            label.text = title;
        lockIcon.SetActive(!open);
        button.interactable = open;
    }

    public void DoLockanimation()
    {
        open = false;
        button.interactable = false;
        lockIcon.SetActive(true);
        myAnim.SetTrigger("Lock");
    }
}
