/*
 * Serializable row pairing a level with buff-item and auto-skill costs.
 */
using System;

[Serializable]
public class BuffCost
{
    public int Level;
    public int BuffItemCost;
    public int AutoSkillCost;
}
