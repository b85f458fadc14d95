/// <summary>
/// An item given as a stage, boss or PvP reward: its serial, code, count, levels, options and
/// postGiveItem (the delivery step; 4 means the item was not given).
/// </summary>
public class CRewardInfo
{
	public long giveISN;
	public int giveItemCode;
	public int giveCnt;
	public int onlyCharIdx;
	public int level;
	public int maxLv;
	public int exp;
	public int enhanceLv;
	public int openEnhanceLv;
	public int postGiveItem;
	public ItemOptionData[] OptionDataArray;

	public void Init()
	{
		giveISN = -1;
		giveItemCode = 0;
		giveCnt = 0;
		onlyCharIdx = 0;
		level = 0;
		maxLv = 0;
		exp = 0;
		enhanceLv = 0;
		openEnhanceLv = 0;
		postGiveItem = 0;
		OptionDataArray = null;
	}
}
