/*
 * Serializable data for one level: the XP needed, health, four coin and six part values, and an
 * optional level-up message.
 */
using UnityEngine;
using System;

[System.Serializable]
public class XPLevel
{
    public int level;
    public int amountNeeded;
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

    public string levelUpMessage = string.Empty;
}
