/// <summary>
/// One package-event row from the CRM list: its event type and view, season (repeat period and
/// dates), group chain and store page, and the item with up to five packaged items and counts.
/// </summary>
public class CrmInfo
{
	public int type;
	public int view;

	public int season;
	public int repeat;
	public long startDate;
	public long endDate;

	public int groupCode;
	public int nextGroupCode;
	public string url;

	public int itemCode;
	public string marketItemID;
	public int index;
	public int packageItem1;
	public int packageItemCnt1;
	public int packageItem2;
	public int packageItemCnt2;
	public int packageItem3;
	public int packageItemCnt3;
	public int packageItem4;
	public int packageItemCnt4;
	public int packageItem5;
	public int packageItemCnt5;
}
