/*
 * A CItem subclass whose only constructor runs CItem's parameterless constructor and its defaults.
 */
using UnityEngine;
using System;

[Serializable]
public class CSkillItem : CItem
{
    public CSkillItem()
    {
    }
}
