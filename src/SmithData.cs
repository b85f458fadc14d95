using System;

/// <summary>
/// A row of the smithy table for one item kind and grade: the level limits and the costs of the
/// smithy's pages.
/// </summary>
[Serializable]
public class SmithData
{
	public ItemType	Type;				// 아이템 종류
	public int		Class;				// 등급
	public int		MaxLV;				// 최대 레벨
	public int		OverLV;				// 초월 1회당 늘어나는 최대 레벨
	public int		MaxOverLV;			// 초월 최대 레벨
	public int		OverLVCost;			// 초월 비용
	public int		GradeUpCost;		// 승급 비용
	public int		CombineCost;		// 합성 비용
	public int		HeavenStoneType;	// 승급 재료 종류
	public int		HeavenStoneCost;	// 승급 재료 수
}
