/*
 * Runs the level map and stage select. Opening the map reveals one area per unlocked level,
 * picking a level fills the stage buttons from the player's current level and stage, and picking a
 * stage passes a scene name to the ready menu if the player has lives. OnClickLevel stores the
 * picked level that OnClickStage later reads, and the NeedsAnimation and OldStage PlayerPrefs
 * values drive the lock animations.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MapController : MonoBehaviour
{
    public static MapController instance;
    public GameObject mapMenu;
    public GameObject stageSelect;
    public Image levelName;
    public GameObject boosButton;
    int levelSelected;
    public GameObject livesWarning;
    public GameObject animComver;
    public List<MapArea> mapAreas = new List<MapArea>();
    public List<LevelButton> levelButtons = new List<LevelButton>();
    public List<Sprite> levelNames = new List<Sprite>();
    private void Awake()
    {
        instance = this;
    }
    public void OnClickBack()
    {
        MenuSoundManager.instance.PlaySound("ui_back");
        for (int i = 0; i < mapAreas.Count; i++)
        {
            mapAreas[i].gameObject.SetActive(false);
        }
        mapMenu.SetActive(false);
    }
    void Start()
    {
    }
    public void SetUp()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            FBholder.instance.QueryScores();
        }
        mapMenu.SetActive(true);
        StartCoroutine(SetUpButtons());
    }
    IEnumerator SetUpButtons()
    {
        // Reveals areas 0 through currentLevel, 0.1 s apart, and only the area equal to
        // currentLevel is set up as newest. With currentLevel 2, areas 0, 1 and 2 appear and area
        // 2 plays its trail.
        for(int i = 0; i < mapAreas.Count; i++)
        {
            if (PlayerInfo.instance.currentLevel >= i)
            {
                mapAreas[i].gameObject.SetActive(true);
                mapAreas[i].SetUp(0, PlayerInfo.instance.currentLevel == i);
                yield return new WaitForSeconds(.1f);
            }
        }        
    }
    public void OnClickLevel(int num)
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        levelSelected = num;
        // Level 0 skips stage select: the scene name Level_0_Stage_1 is stored under SceneToLoad
        // and the loading scene is loaded, so the animation flag is left untouched.
        if (num == 0)
        {
            PlayerPrefs.SetString("SceneToLoad", "Level_" + levelSelected.ToString() + "_Stage_1");
            SceneManager.LoadScene("LoadingScene");
            return;
        }
        levelName.sprite = levelNames[num];
        stageSelect.SetActive(true);
        // Each button gets the fourth argument true for every stage of a passed level, or for
        // stages below currentStage on the current one. Otherwise, with NeedsAnimation set, stages
        // below OldStage get the fifth argument true. With num 2, currentLevel 2 and currentStage
        // 1, only button 0 gets true.
        for(int i = 0; i < levelButtons.Count; i++)
        {
            if(PlayerInfo.instance.currentLevel > num)
            {
                levelButtons[i].SetUp(num -1, string.Empty,0, true, false);
            }
            else if(PlayerInfo.instance.currentStage > i)
            {
                levelButtons[i].SetUp(num - 1, string.Empty,0, true, false);
            }
            else if(PlayerPrefs.GetInt("NeedsAnimation",0) == 1)
            {
                if(i < PlayerPrefs.GetInt("OldStage"))
                {
                    levelButtons[i].SetUp(num - 1, string.Empty, 0, false, true);
                }
                else
                {
                    levelButtons[i].SetUp(num - 1, string.Empty, 0, false, false);
                }
            }
            else
            {
                levelButtons[i].SetUp(num - 1, string.Empty, 0, false, false);
            }
        }
        if (UIStarCount.instance)
        {
            UIStarCount.instance.SetUp();
        }
        boosButton.SetActive(true);
        // The flag is cleared whichever level is opened, so the lock animation runs only if the
        // first level opened after it was set is the current one.
        if (PlayerPrefs.GetInt("NeedsAnimation", 0) == 1)
        {
            if (PlayerInfo.instance.currentLevel == num)
            {
                PlayerPrefs.SetInt("NeedsAnimation", 0);
                StartCoroutine(DoLockAnimation());
            }else
            {
                PlayerPrefs.SetInt("NeedsAnimation", 0);
            }
        }
    }
    IEnumerator DoLockAnimation()
    {
        animComver.SetActive(true);
        int previousStage = PlayerPrefs.GetInt("OldStage");
        // Counts down from OldStage to just above currentStage, animating button previousStage - 1
        // once a second; OldStage 4 and currentStage 2 animate buttons 3 then 2. animComver stays
        // active for the whole run.
        while(previousStage > PlayerInfo.instance.currentStage)
        {
            levelButtons[previousStage -1].DoLockanimation();
            previousStage--;
            yield return new WaitForSeconds(1f);
        }
        animComver.SetActive(false);
    }
    public void OnClickMap()
    {
        MenuSoundManager.instance.PlaySound("ui_back");
        stageSelect.SetActive(false);
    }
    public void OnClickShop()
    {
        stageSelect.SetActive(false);
        mapMenu.SetActive(false);
        WeaponInfoMenu.instance.OpenShop();
    }
    public void OnClickStage(int stage)
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        // Blocked only when normal lives are used up and fbLife is also 0.
        if (PlayerInfo.instance.lives <= 0 && PlayerInfo.instance.fbLife == 0 )
        {
            livesWarning.SetActive(true);
            return;
        }
        UILevelReadyMenu.instance.SetUp("Level_" + levelSelected.ToString() + "_Stage_" + stage.ToString(), stage, levelSelected);
    }
}
