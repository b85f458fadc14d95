/// <summary>
/// One line of the result talk shown when a stage ends: who speaks, the string id of the line and
/// the seconds to wait after it.
/// </summary>
public class ResultTalkInfo
{
	public string speakTitle;
	public int talkStringCode;
	public float delayCnt;
}
