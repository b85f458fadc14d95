/*
 * Keeps a target copy count per pool key, as a serialized array and a dictionary built from it.
 * Awake publishes the instance and builds the dictionary, and EffectPool_Man.CreateEffectPool
 * reads it to size new pools. SetPoolInfos overwrites the array with every pool's current queue
 * length. UpdatePoolInfos merges those lengths in, keeping the larger count per key.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPoolInfoSaved : MonoBehaviour 
{
	public static EffectPoolInfoSaved Instance;
	
	[System.Serializable]
	public class PoolInfo
	{
		[SerializeField] public string 	Key;
		[SerializeField] public int		EffectCount = 1;
	}

	[SerializeField] public PoolInfo[]				    	      PoolInfo_Set; 
							    public Dictionary<string, int>    PoolInfo_Dic = new Dictionary<string, int>();

	#region Member Functions

	public void Initialize()
	{
		if( PoolInfo_Set == null ) return;

		PoolInfo_Dic.Clear();

		foreach( var poolInfo in PoolInfo_Set )
		{
			if( poolInfo == null ) continue;

			// Dictionary.Add throws on a repeated Key, so each Key may appear once in
			// PoolInfo_Set.
			PoolInfo_Dic.Add( poolInfo.Key, poolInfo.EffectCount );
		}
	}

	public void SetPoolInfos( EffectPool_Man _effectPoolMan )
	{
		if( _effectPoolMan == null ||
			_effectPoolMan.EffectPool_Dic == null ) return ;


		List<PoolInfo> poolInfo_List = new List<PoolInfo>();

		foreach( var poolInfo in _effectPoolMan.EffectPool_Dic )
		{
			if( poolInfo.Value == null || poolInfo.Value.Effect_Set == null )
				continue;

			// The count is what is queued right now, so copies popped at this moment are not
			// included.
			PoolInfo newInfo = new PoolInfo{
				Key			= poolInfo.Key,
				EffectCount	= poolInfo.Value.Effect_Set.Count
			};

			poolInfo_List.Add( newInfo );
		}

		PoolInfo_Set = poolInfo_List.ToArray();
	}

	public void UpdatePoolInfos( EffectPool_Man _effectPoolMan )
	{
		if( _effectPoolMan == null ||
			_effectPoolMan.EffectPool_Dic == null ||
			PoolInfo_Set == null ) return ;

		// Rebuilds the dictionary from the array so the merge starts from the stored counts.
		Initialize();

		foreach( var poolInfo in _effectPoolMan.EffectPool_Dic )
		{
			if( poolInfo.Value == null || poolInfo.Value.Effect_Set == null )
				continue;

			if( PoolInfo_Dic.ContainsKey( poolInfo.Key ) == true )
			{
				// Only growth is kept; for example, saved 3 and queued 5 gives 5, while saved 5
				// and queued 2 stays 5.
				if( PoolInfo_Dic[ poolInfo.Key ] < poolInfo.Value.Effect_Set.Count )
				{
					PoolInfo_Dic[ poolInfo.Key ] = poolInfo.Value.Effect_Set.Count;
				}
			}
			else
			{
				PoolInfo_Dic.Add( poolInfo.Key, poolInfo.Value.Effect_Set.Count );
			}
		}

		List<PoolInfo> poolInfo_List = new List<PoolInfo>();
		foreach( var poolInfo in PoolInfo_Dic )
		{
			PoolInfo newInfo = new PoolInfo{
				Key			= poolInfo.Key,
				EffectCount	= poolInfo.Value
			};

			poolInfo_List.Add( newInfo );
		}

		// The new array follows dictionary enumeration order, not the previous array order.
		PoolInfo_Set = poolInfo_List.ToArray();
	}

	#endregion Member Functions

	void Awake()
	{
		Instance = this;

		Initialize();
	}
}
