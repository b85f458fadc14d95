/// <summary>
/// Event equipment of quests. When a quest starts, the equipment in use is kept aside and the
/// quest plays on a copy of it, moving through the quest's event stages; when the quest ends the
/// kept equipment comes back.
/// </summary>
public class EventItemMnger
{
	private CharacterItemInfo m_savedItemInfo;
	private int m_eventStage;

	public void EquipEventItem()
	{
		m_eventStage = 0;
		if (null != m_savedItemInfo)
			return;

		CharacterItemInfo current = InGameData.CharItemInfo;
		m_savedItemInfo = current;

		CharacterItemInfo copy = new CharacterItemInfo();
		copy.Character.Code = current.Character.Code;
		copy.Character.Level = current.Character.Level;
		copy.Weapon.InputData(current.Weapon.Code, current.Weapon.Level, current.Weapon.OptionDataArray);
		copy.Body.InputData(current.Body.Code, current.Body.Level, current.Body.OptionDataArray);
		copy.Helmet.InputData(current.Helmet.Code, current.Helmet.Level, current.Helmet.OptionDataArray);
		copy.Gloves.InputData(current.Gloves.Code, current.Gloves.Level, current.Gloves.OptionDataArray);
		copy.Shoes.InputData(current.Shoes.Code, current.Shoes.Level, current.Shoes.OptionDataArray);
		copy.Accessory.InputData(current.Accessory.Code, current.Accessory.Level, current.Accessory.OptionDataArray);
		InGameData.CharItemInfo = copy;
	}

	/// <summary>
	/// The quest moves to its next event stage.
	/// </summary>
	public void NextEvent()
	{
		m_eventStage++;
	}

	public void RevertEquipItem()
	{
		if (null != m_savedItemInfo)
		{
			InGameData.CharItemInfo = m_savedItemInfo;
			m_savedItemInfo = null;
		}
		m_eventStage = 0;
	}
}
