/*
 * Fills a smithy comparison panel with an item's stats: up to eight main stat rows and three
 * random option rows, each row holding a left name label and a right value label. UpdateItemStat
 * is the public entry point. It rebuilds both row arrays from the inspector fields, picks the item
 * level and fetches the data for the item's type. It then fills the main rows before the option
 * rows. Rows are filled front to back with usable values, and any leftover rows are hidden.
 */
using UnityEngine;


using StaticHolders;

public class SmithyCompareStat : MonoBehaviour {

	public GameObject Attack;
	public GameObject Defence;
	public GameObject MaxHP;
	public GameObject Critical;
	public GameObject HpSteal;
	public GameObject AttackSpeed;
	public GameObject MoveSpeed;
	public GameObject CoolTimeDecrease;

	public GameObject RandomOption1;
	public GameObject RandomOption2;
	public GameObject RandomOption3;
	public GameObject Title;

	public UIGrid grid;

	/// <summary>
	/// The private helpers index into these slots, and UpdateItemStat assigns them on every call,
	/// so that call must come first.
	/// </summary>
	[HideInInspector]
	protected GameObject[] MainStatObjectArray = new GameObject[8];
	
	[HideInInspector]
	protected GameObject[] OptionStatObjectArray = new GameObject[3];

	public void UpdateItemStat(CItem inItem, int inItemLevel = -1)
	{
		MainStatObjectArray[0] = Attack;
		MainStatObjectArray[1] = Defence;
		MainStatObjectArray[2] = MaxHP;
		MainStatObjectArray[3] = Critical;
		MainStatObjectArray[4] = HpSteal;
		MainStatObjectArray[5] = AttackSpeed;
		MainStatObjectArray[6] = MoveSpeed;
		MainStatObjectArray[7] = CoolTimeDecrease;

		OptionStatObjectArray[0] = RandomOption1;
		OptionStatObjectArray[1] = RandomOption2;
		OptionStatObjectArray[2] = RandomOption3;

		// An inItemLevel below 1, including the default -1, falls back to the item's own level: an
		// item at level 5 shows level 5 stats unless a level such as 7 is passed in.
		int ItemLevel = inItemLevel;
		if( ItemLevel < 1 )
		{
			ItemLevel = inItem.ItemLevel;
		}

		// Any other item type keeps this shared holder's data and a class of -1, and that class is
		// passed on to the random option scaling.
		CombatPowerFullData data = CombatPowerFullDataHolder.Instance;

		int WeaponClass = -1;
		switch( inItem.type )
		{
		case ItemType.eWeapon:
			data = InGameData.GetCombatPower_Weapon_FullData( inItem.ItemCode, ItemLevel, ItemOptionDataArraySlot.Value );

			WeaponData_TorraLor w_data = DataManager.Instance.GetWeaponData_Code( inItem.ItemCode );
			WeaponClass = w_data.Class;
			break;
		case ItemType.eArmor:
			data = InGameData.GetCombatPower_Armor_FullData( inItem.ItemCode, ItemLevel, ItemOptionDataArraySlot.Value );

			ArmorData_TorraLor a_data = DataManager.Instance.GetArmorData_Code( inItem.ItemCode );
			WeaponClass = a_data.Class;
			break;
		case ItemType.eAccessory:
			data = InGameData.Get_Accessory_FullData( inItem.ItemCode, ItemLevel, ItemOptionDataArraySlot.Value );

			AccessoryData_TorraLor s_data = DataManager.Instance.GetAccessoryData_Code( inItem.ItemCode );
			WeaponClass = s_data.Class;
			break;
		}

		SetItemStatinfo( data );

		SetItemStatinfo_Random_Total( ItemLevel, WeaponClass, inItem.OptionDataArray );

		// Rows were switched on or off above, so the grid is told to lay them out again.
		grid.repositionNow = true;
	}

	/// <summary>
	/// Walks option types from NONE up to 34 and gives each one with a usable value the next free
	/// main row, stopping once all eight rows are used. With three such stats, rows 0 to 2 show
	/// them and rows 3 to 7 are cleared by the second loop.
	/// </summary>
	private void SetItemStatinfo( CombatPowerFullData _data )
	{
		int MainStat_Count = MainStatObjectArray.Length;
		int MainStat_Real_Count = 0;
		for( OptionType i = OptionType.NONE; (int)i < 35; ++i )
		{
			int OptionType_Value_INT = 0;
			float OptionType_Value_FLOAT = 0.0f;
			_data.GetOutGameItemOption_Value( i, out OptionType_Value_INT, out OptionType_Value_FLOAT );

			// Zero values and floats under 0.00001, negatives included, take no row.
			if( (0 == OptionType_Value_INT) && (0.00001f > OptionType_Value_FLOAT) )
			{
				continue;
			}

			// A nonzero int wins; the float overload is used only when the int is zero.
			if( 0 != OptionType_Value_INT )
			{
				SetItemStat( MainStat_Real_Count, i, OptionType_Value_INT, _data.GetOutGameItemOption_String( i, false ) );
			}
			else
			{
				SetItemStat( MainStat_Real_Count, i, OptionType_Value_FLOAT, _data.GetOutGameItemOption_String( i, false ) );
			}
			++MainStat_Real_Count;

			if( MainStat_Real_Count >= MainStat_Count )
			{
				break;
			}
		}

		// 나머지
		for( ; MainStat_Real_Count < MainStat_Count; ++MainStat_Real_Count )
		{
			// The int overload with 0 blanks the value text and hides the row.
			SetItemStat( MainStat_Real_Count, OptionType.NONE, 0, string.Empty );
		}
	}

	/// <summary>
	/// Shows the row only for values of at least 1. If either label component is missing, it
	/// returns before changing the row's active state.
	/// </summary>
	private void SetItemStat( int idx, OptionType inType, int inValue, string inValueString )
	{
		UILabel Label_OptionName = MainStatObjectArray[idx].transform.FindChild( "Label (left)" ).GetComponent<UILabel>();
		if( null == Label_OptionName )
		{
			return;
		}

		UILabel Label_OptionValue = MainStatObjectArray[idx].transform.FindChild( "Label (right)" ).GetComponent<UILabel>();
		if( null == Label_OptionValue )
		{
			return;
		}

		Label_OptionName.text = DataManager.Instance.GetItemOptionTypeName( inType );
		Label_OptionValue.text = inValueString;

		bool isActive = true;
		if( 1 > inValue )
		{
			isActive = false;
		}

		MainStatObjectArray[idx].SetActive( isActive );
	}

	/// <summary>
	/// Same as the int overload, but the threshold is 0.0001.
	/// </summary>
	private void SetItemStat( int idx, OptionType inType, float inValue, string inValueString )
	{
		UILabel Label_OptionName = MainStatObjectArray[idx].transform.FindChild( "Label (left)" ).GetComponent<UILabel>();
		if( null == Label_OptionName )
		{
			return;
		}

		UILabel Label_OptionValue = MainStatObjectArray[idx].transform.FindChild( "Label (right)" ).GetComponent<UILabel>();
		if( null == Label_OptionValue )
		{
			return;
		}

		Label_OptionName.text = DataManager.Instance.GetItemOptionTypeName( inType );
		Label_OptionValue.text = inValueString;

		bool isActive = true;
		if( 0.0001f > inValue )
		{
			isActive = false;
		}

		MainStatObjectArray[idx].SetActive( isActive );
	}

	/// <summary>
	/// An idx past the three option rows is ignored, so extra options are dropped.
	/// </summary>
	private void SetItemStatinfo_Random( int idx, OptionType TargetType, int StatValue )
	{
		if( idx >= OptionStatObjectArray.Length )
		{
			return;
		}

		UILabel OptionNameText = OptionStatObjectArray[idx].transform.FindChild( "Label (left)" ).GetComponent<UILabel>();
		if( null == OptionNameText )
		{
			return;
		}

		UILabel OptionValueText = OptionStatObjectArray[idx].transform.FindChild( "Label (right)" ).GetComponent<UILabel>();
		if( null == OptionValueText )
		{
			return;
		}

		// The name starts with an NGUI inline color tag, and the tint is given as 0–255 components
		// scaled to Unity's 0–1 range.
		OptionNameText.text = "[E91E63]" + DataManager.Instance.GetItemOptionTypeName( TargetType );
		OptionNameText.color = new Color( 31.0f / 255.0f, 115.0f / 255.0f, 149.0f / 255.0f );		// default color

		OptionValueText.text = DataManager.Instance.GetItemOptionTypeValue( TargetType, StatValue );

		// A scaled value below 1 still uses up a slot but hides its row.
		bool isActive = true;
		if( 1 > StatValue )
		{
			isActive = false;
		}

		OptionStatObjectArray[idx].SetActive( isActive );
	}

	/// <summary>
	/// Skips entries whose type is outside 1 to 34 or whose raw value is below 1, and scales the
	/// rest by item level and class. A null array counts as empty, so all three rows get cleared.
	/// </summary>
	private void SetItemStatinfo_Random_Total( int itemLevel, int itemClass, ItemOptionData[] OptionDataArray )
	{
		int option_Count = 0;
		if( null != OptionDataArray )
		{
			option_Count = OptionDataArray.Length;
		}

		int NewRandomOption_Count = 0;
		for( int i = 0; i < option_Count; ++i )
		{
			if( (0 >= (int)OptionDataArray[i].OptionDataType) || (35 <= (int)OptionDataArray[i].OptionDataType) )
			{
				continue;
			}

			// 옵션 값의 정보가 없다면 표시하지 않음
			if( 1 > OptionDataArray[i].OptionDataValue )
			{
				continue;
			}

			int StatValue = CombatFormula.GetGetRandomOptionItemLevelStat( itemLevel, itemClass, OptionDataArray[i].OptionDataType, OptionDataArray[i].OptionDataValue );

			SetItemStatinfo_Random( NewRandomOption_Count, OptionDataArray[i].OptionDataType, StatValue );
			NewRandomOption_Count++;
		}

		// 실제 있는 옵션 수 만큼만 하고 나머지는 0으로...
		for( ; NewRandomOption_Count < OptionStatObjectArray.Length; ++NewRandomOption_Count )
		{
			// Clears rows from the shown count up to the number of option rows. Indexes past the third row
			// return early.
			SetItemStatinfo_Random( NewRandomOption_Count, OptionType.NONE, 0 );
		}
	}
}
