/*
 * Asset of per-level values: a level label, a message, XP needed, health, four coin fields and six
 * parts fields.
 */
using UnityEngine;

public class XPInfo : ScriptableObject
{
    public string level;
    public string message;
    public int xpNeeded;
    public int health;
    public int coinOne;
    public int coinTwo;
    public int coinThree;
    public int coinFour;
    public int parts1;
    public int parts2;
    public int parts3;
    public int parts4;
    public int parts5;
    public int parts6;
}
