/// <summary>
/// One line of a scripted dialogue (DataManager.DialogData): the dialogue it belongs to, its
/// speaker and its text.
/// </summary>
public class ChatData
{
	public int Index;
	public int ChatID;
	public int NPCID;
	public int PlayerID;
	public string Name;
	public string Chat;
}
