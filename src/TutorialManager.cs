/*
 * Runs tutorial checkpoints: ReachedCheckPoint shows the checkpoint's picture over a backdrop,
 * hides the player UI and advances currentCheckPoint; OnClickStart closes that screen, reveals the
 * board of the checkpoint just passed, unfreezes the player and opens the controller panel if a
 * pad is connected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public int currentCheckPoint;

    public CanvasFade message;
    public CanvasFade bg;
    public CanvasFade playerUI;

    public Image tutorialImage;
    public List<Sprite> tutorialImages = new List<Sprite>();
    public List<GameObject> tutorialBoard = new List<GameObject>();
    public GameObject controllerControlls;
    public Text controllerText;
    public GameObject cIcon;

    public void Awake()
    {
        instance = this;
    }
    public void OnClickStart()
    {
        message.FadeOut(0f);
        bg.FadeOut(0f);
        playerUI.FadeIn(0.3f);

        // The minus one points back at the checkpoint just passed; before any checkpoint, at 0, no
        // board is shown.
        if( currentCheckPoint - 1 >= 0)
        {
            tutorialBoard[currentCheckPoint - 1].SetActive(true);
            iTween.ScaleFrom(tutorialBoard[currentCheckPoint - 1], new Vector3(0, 0, 0), 1);
        }

        UIManager.instance.playerController.freeze = false;
        if( PadController.instance.PadCount() >= 1 )
        {
            OnClickController();
        }
    }
    public void ReachedCheckPoint()
    {
        controllerControlls.SetActive(false);
        controllerText.text = "CONTROLLER";
        cIcon.SetActive(true);
        // tutorialImages needs an entry for each checkpoint reached; the index is read before the
        // increment, so the first checkpoint shows image 0 and leaves currentCheckPoint at 1.
        tutorialImage.sprite = tutorialImages[currentCheckPoint];
        message.FadeIn(0.3f);
        bg.FadeIn(0.3f);
        playerUI.FadeOut(0f);
        currentCheckPoint ++;
    }
    public void OnClickController()
    {
        controllerControlls.SetActive(!controllerControlls.activeSelf);
        if (controllerControlls.activeSelf == false)
        {
            controllerText.text = "CONTROLLER";
            cIcon.SetActive(true);
        }
        else
        {
            controllerText.text = "BACK";
            cIcon.SetActive(false);
        }
    }
}
