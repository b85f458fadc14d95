/*
 * Picks battle AI for units: it chooses a seed object from this object's child hierarchy by game
 * mode and target side, then wraps that seed in a new BattleGameAIProxy. Instance is assigned in
 * Awake, so it is null until this component has awoken. Awake also reseeds Unity's random
 * generator, which the seed pick and all of the proxy's draws share.
 */
using UnityEngine;
using System.Text;

public enum eBattleGameTarget
{
	Player,	
	Enemy,
	Friend,
	Target,
	End
}

public class BattleGameManager : MonoBehaviour {
    private static BattleGameManager instance;

    public float test_AddRoundTime = 0;
    public int test_AddPlayerHP = 0;
    public int test_AddEnemyHP = 0;
    public int test_AddFriendHP = 0;
	
    static BattleGameManager()
    {
    }
    public static BattleGameManager Instance
    {
        get
        {
            return instance;
        }
    }
	
    void Awake()
    {
        instance = this;

        // Seeding from the tick count makes the seed pick and the later AI draws differ from run
        // to run.
        UnityEngine.Random.seed = System.Environment.TickCount;
    }
	
    void Start()
    {        
    }
	
    void Update()
    {        
    }

    #region PlayerAI
    /// <summary>
    /// Returns null when the mode is not a PVP, guild war or boss raid mode, or when the target is
    /// Target or End. It also returns null when the named child, its children or the chosen child's
    /// seed component is missing. For example, a 3vs3 PVP enemy looks up the child named by the PVP
    /// folder name followed by the Enemy folder name.
    /// </summary>
    public BattleGameAIProxy CreateAIProxy(PlayerActor _owner, NS_PlayerActor.PlayerActorProperty _property, EGameMode _gameMode, eBattleGameTarget _targetType)
    {
    	var parentBuilder = new StringBuilder();

    	switch( _gameMode )
    	{
    	case EGameMode.E_GM_PVP_1vs1:
    	case EGameMode.E_GM_PVP_3vs3:
    	case EGameMode.E_GM_PVP_Friendly:
            parentBuilder.Append(BattleGameAIFolderName.PVP);
    		break;
        case EGameMode.E_GM_GUILD_WAR:
            parentBuilder.Append(BattleGameAIFolderName.GuildWar);
            break;
    	case EGameMode.E_GM_BOSSRAID:
    		parentBuilder.Append(BattleGameAIFolderName.BossRaid);
    		break;
    	default:
    		return null;
    	}

    	switch( _targetType )
    	{
    	case eBattleGameTarget.Player:
    		parentBuilder.Append(BattleGameAIFolderName.Player);
    		break;
    	case eBattleGameTarget.Enemy:
    		parentBuilder.Append(BattleGameAIFolderName.Enemy);
    		break;
    	case eBattleGameTarget.Friend:
    		parentBuilder.Append(BattleGameAIFolderName.Friend);
    		break;
    	default:
    		return null;
    	}

        if (transform.childCount < 1)
        {
            return null;
        }

    	var aiSet = transform.FindChild(parentBuilder.ToString());
    	if(aiSet == null)
    	{
    		return null;
    	}

    	if(aiSet.transform.childCount < 1)
    	{
    		return null;
    	}

        // The int overload excludes the max, so with 4 children the index is 0 to 3 and each child
        // is equally likely.
        var selectedIndex = UnityEngine.Random.Range(0, aiSet.childCount);
    	var seed = aiSet.GetChild(selectedIndex).GetComponent<BattleGameAISeed>();
    	if(seed == null)
    	{
    		return null;
    	}

    	var proxy = ScriptableObject.CreateInstance<BattleGameAIProxy>();
    	proxy.Init( _owner, _property, seed, _targetType );

    	return proxy;
    }
    #endregion
}
