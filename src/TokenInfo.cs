/*
 * Asset describing one token: id, name, description, icon, chance, minimum level and stage.
 */
using UnityEngine;

public class TokenInfo : ScriptableObject
{
    public string id;
    public string name;
    public string description;
    public Sprite icon;
    public float chance;
    public int minLevel;
    public int stageToHave;
}
