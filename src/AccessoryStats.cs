using UnityEngine;

/// <summary>
/// 액세사리 능력치.
/// 전처리 중 빼는 부분은 필요 없게 되어서 따로 부모를 정해 줌.
/// </summary>
public class AccessoryStats : ArmorStats 
{
}
