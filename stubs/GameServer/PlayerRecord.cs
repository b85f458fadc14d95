// Stand-in for the game's HTTP game server (not the server): the player's record it keeps in memory.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServerStandIn
{
	/// <summary>
	/// One player as the server keeps him, seeded from player.json. Field names are the JSON names.
	/// </summary>
	public partial class PlayerRecord
	{
		public string pid = "";
		public string nickName = "";
		public string loginStep = "";
		public int currentCharacter;
		public int storyChapter;
		public int storyStage;
		public int gold;
		public int crystal;
		public int weaponHeavenStone;
		public int defenceHeavenStone;
		public int accessoryHeavenStone;
		public int hpPotion;
		public int life1vs1;
		public int life3vs3;
		public int lifeMax;
		public int friendshipPoint;
		public int ticket;
		public int gift;
		public int roulette;
		public long nextISN;
		public List<CharacterRecord> characters = new List<CharacterRecord>();
		public List<ItemRecord> items = new List<ItemRecord>();
		public List<AchievementRecord> achievements = new List<AchievementRecord>();
		public List<TutorialRecord> tutorialProgress = new List<TutorialRecord>();

		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public static PlayerRecord Load(string path)
		{
			return JsonSerializer.Deserialize<PlayerRecord>(File.ReadAllText(path), Options);
		}

		public PlayerRecord Copy()
		{
			return JsonSerializer.Deserialize<PlayerRecord>(JsonSerializer.Serialize(this, Options), Options);
		}

		public CharacterRecord FindCharacter(int characterCode)
		{
			return characters.Find(c => c.characterCode == characterCode);
		}

		public ItemRecord FindItem(long isn)
		{
			return items.Find(i => i.isn == isn);
		}
	}

	public class CharacterRecord
	{
		public int characterCode;
		public long isn;
		public int level = 1;
		public int exp;
	}

	/// <summary>
	/// An item of the inventory; equippedBy is the character code wearing it (0: none).
	/// </summary>
	public partial class ItemRecord
	{
		public long isn;
		public int itemCode;
		public int level = 1;
		public int equippedBy;
	}

	/// <summary>
	/// An achievement step as the client reads it (AchievementProceed: Code, Step, State, Count).
	/// </summary>
	public class AchievementRecord
	{
		public int Code;
		public int Step;
		public int State;
		public int Count;
	}

	public class TutorialRecord
	{
		public int checkType;
		public int param1;
		public int param2;
		public int param3;
	}
}
