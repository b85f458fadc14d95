/// <summary>
/// Result screen buttons.
/// </summary>
public enum E_RESULT_BUTTON
{
	/// <summary>
	/// Members after e_Nothing count up by one in order, so inserting one renumbers all later
	/// buttons.
	/// </summary>
	e_Nothing = 0,
	e_ReStart,
	e_PrevStage,
	e_NextStage,
	e_StageSelect,
	e_StageWorldMap,
	e_Ready,
	e_AcradeReady,
	e_BossReady,
	e_1vs1Ready,
	e_3vs3Ready,
	e_friendlyReady,
	e_Main,
	e_ItemShop,
	e_Inventory,
	e_Smithy,
	e_Rank,
}
