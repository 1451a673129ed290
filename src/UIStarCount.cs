/*
 * SetUp counts a star for each completed goal, 0 to 3, of stages 1 to 11 on every level from 0
 * through PlayerInfo's current level, and shows the total in count; Awake publishes the instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's star count: the goals won over every stage.
/// </summary>
public class UIStarCount : MonoBehaviour
{
    public static UIStarCount instance;

    public Text count;

    public void Awake()
    {
        instance = this;
    }

    public void SetUp()
    {
        int stars = 0;
        for (int level = 0; level <= PlayerInfo.instance.currentLevel; level++)
            for (int stage = 1; stage <= 11; stage++)
                for (int goal = 0; goal < 4; goal++)
                    if (PlayerInfo.instance.GoalComplete("Level_" + level + "_Stage_" + stage, goal))
                        stars++;
        count.text = stars.ToString();
    }
}
