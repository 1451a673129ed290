/// <summary>
/// One of a stage's goals: won during this play, or awarded on an earlier one.
/// </summary>
[System.Serializable]
public class Goal
{
    public enum GoalType { completeLevel, noLivesLost, noDamageTaken, killAll }

    public GoalType goalType;
    public bool complete;
    public bool failed;
    public bool awarded;

    public bool EarnedThisTime()
    {
        return complete && !awarded;
    }
}
