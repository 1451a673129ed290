using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stage: where it sits on the map, what comes next, its goals and its token drops.
/// </summary>
public class LevelInfo : ScriptableObject
{
    public string id = string.Empty;
    public int level;
    public int stage;
    public int nextLevel;
    public int nextStage;
    public int levelScoreNumber;
    public int tokenDrops;
    public int maxTokenDrops;
    public float zombieNumbers;
    public List<string> goals = new List<string>();
}
