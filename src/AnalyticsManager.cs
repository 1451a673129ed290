/*
 * Records the game's analytics calls as strings in a public list. Each public method hands its
 * event name and values to Send, which appends them in call order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics events. The analytics service is not rebuilt: events are kept in a list.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager instance;

    public List<string> events = new List<string>();

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Joins the values with commas after a colon, e.g. SendStartStage(1, 2) adds "StartStage:1,2";
    /// with no values, only the name and the colon remain.
    /// </summary>
    void Send(string name, params object[] values)
    {
        events.Add(name + ":" + string.Join(",", values));
    }

    public void SendStartStage(int stage, int level) { Send("StartStage", stage, level); }
    public void SendStageStarted(string stage) { Send("StageStarted", stage); }
    public void SendCompleteStage(int stage, int level) { Send("CompleteStage", stage, level); }
    public void SendStageComplete(string id) { Send("StageComplete", id); }
    public void CompletedGoal1(string id) { Send("CompletedGoal1", id); }
    public void CompletedGoal2(string id) { Send("CompletedGoal2", id); }
    public void CompletedGoal3(string id) { Send("CompletedGoal3", id); }
    public void SendAttemptIAP(string key) { Send("AttemptIAP", key); }
    public void SendMadeIAP(string key, float cost) { Send("MadeIAP", key, cost); }
}
