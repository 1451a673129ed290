/*
 * Turns the stage's goal names from GameManager's LevelInfo into Goal objects, one per name in
 * list order. Each goal is marked awarded if PlayerInfo reports that index as saved. Damage and
 * death mark goals lost, killing every enemy wins KillAll, and GoalComplete wins the goals that
 * are still open. Mark settles each goal only once, so a goal lost earlier stays lost at the stage
 * end. SaveGoals writes completed goals under the keys that PlayerInfo.GoalComplete reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage's goals, from its LevelInfo: won or lost as the stage goes, saved at its end.
/// </summary>
public class GoalManager : MonoBehaviour
{
    public static GoalManager instance;

    public List<Goal> goals = new List<Goal>();
    public int kills;
    public int enemies;

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        string stage = SceneManager.GetActiveScene().name;
        goals.Clear();
        List<string> names = GameManager.instance.levelInfo.goals;
        for (int i = 0; i < names.Count; i++)
        {
            Goal goal = new Goal { goalType = TypeOf(names[i]), awarded = PlayerInfo.instance.GoalComplete(stage, i) };
            goals.Add(goal);
        }
        // Passing true counts inactive enemies too, so enemies that are not yet active still count
        // toward KillAll.
        enemies = FindObjectsOfType<DestructableAICharacter>(true).Length;
        ShowKills();
    }

    static Goal.GoalType TypeOf(string name)
    {
        switch (name)
        {
            case "NoLives": return Goal.GoalType.noLivesLost;
            case "NoDamage": return Goal.GoalType.noDamageTaken;
            case "KillAll": return Goal.GoalType.killAll;
            // Any name not listed here falls back to completeLevel.
            default: return Goal.GoalType.completeLevel;
        }
    }

    // A goal still open is lost or won once, and its popup shows.
    void Mark(Goal.GoalType type, string text, bool won)
    {
        foreach (Goal g in goals)
        {
            if (g.goalType != type || g.failed || g.complete)
                continue;
            g.complete = won;
            g.failed = !won;
            // If the scene has no popup, the goal is still settled and only the message is
            // skipped.
            if (!UIGoalAchievmentPopUp.instance)
                continue;
            if (won)
                UIGoalAchievmentPopUp.instance.DoComplete(LanguageManager.instance.GetText(text));
            else
                UIGoalAchievmentPopUp.instance.DoFail(LanguageManager.instance.GetText(text));
        }
    }

    public void GoalTakeDamage()
    {
        Mark(Goal.GoalType.noDamageTaken, "GoalNoHit", false);
    }

    public void GoalDied()
    {
        Mark(Goal.GoalType.noLivesLost, "GoalDontDie", false);
    }

    public void GoalKill()
    {
        kills++;
        ShowKills();
        // With 3 enemies, the third kill gives 3/3 and wins KillAll. A stage with no enemies never
        // wins it here.
        if (enemies > 0 && kills >= enemies)
            Mark(Goal.GoalType.killAll, "GoalKillAll", true);
    }

    void ShowKills()
    {
        if (UIGoalKillCount.instance)
            UIGoalKillCount.instance.SetNumber(kills + "/" + enemies, enemies > 0 && kills >= enemies);
    }

    /// <summary>
    /// The stage is complete: so are the goals that were not lost on the way.
    /// </summary>
    public void GoalComplete()
    {
        // Goals already failed on the way, such as noDamageTaken after a hit, are skipped by Mark.
        Mark(Goal.GoalType.completeLevel, "GoalComplete", true);
        Mark(Goal.GoalType.noDamageTaken, "GoalNoHit", true);
        Mark(Goal.GoalType.noLivesLost, "GoalDontDie", true);
    }

    public void SaveGoals()
    {
        string stage = SceneManager.GetActiveScene().name;
        for (int i = 0; i < goals.Count; i++)
        {
            // Goal i is saved under the stage name, "_Goal_" and i. Goals that are not complete
            // write nothing, so an earlier saved 1 stays.
            if (goals[i].complete)
                PlayerPrefs.SetInt(stage + "_Goal_" + i, 1);
        }
    }
}
