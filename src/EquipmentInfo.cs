using UnityEngine;

/// <summary>
/// Sits on a character model and knows the weapon it holds: the code, and the weapon objects in
/// the hand sockets (PlayerModelInfo.WeaponL[0] / WeaponR[0]) that the actors take their weapon
/// and trail references from. playerActor / friendActor and RootObject tell whose model it is.
/// </summary>
public class EquipmentInfo : MonoBehaviour
{
	public PlayerActor	playerActor;
	public FriendActor	friendActor;
	public Transform	RootObject;

	public Transform	WeaponL;
	public Transform	WeaponR;

	/// <summary>
	/// Code of the weapon in the hands; -1 with none.
	/// </summary>
	public int			WeaponCode = -1;
	public bool			IsInGame;

	/// <summary>
	/// Puts a weapon in the model's hands: the one with _weaponCode, or when that is -1 the user's
	/// weapon with ISN _weaponISN. The hand references then point at what the sockets hold.
	/// </summary>
	public void EquipUpdateAll( bool _bInGame, long _weaponISN, int _weaponCode = -1 )
	{
		IsInGame = _bInGame;
		if( _weaponCode < 0 && DummyDataManager.Instance != null )
		{
			CWeaponItem weapon;
			if( DummyDataManager.Instance.GameUser.GetWeaponInven.TryGetValue( _weaponISN, out weapon ) )
				_weaponCode = weapon.ItemCode;
		}
		WeaponCode = _weaponCode;

		PlayerModelInfo modelInfo = GetComponent<PlayerModelInfo>();
		WeaponL = null;
		WeaponR = null;
		if( modelInfo == null )
			return;
		if( modelInfo.WeaponL != null && modelInfo.WeaponL.Length > 0 && modelInfo.WeaponL[0] != null && modelInfo.WeaponL[0].childCount > 0 )
			WeaponL = modelInfo.WeaponL[0].GetChild( 0 );
		if( modelInfo.WeaponR != null && modelInfo.WeaponR.Length > 0 && modelInfo.WeaponR[0] != null && modelInfo.WeaponR[0].childCount > 0 )
			WeaponR = modelInfo.WeaponR[0].GetChild( 0 );
	}

	/// <summary>
	/// Takes the weapon out of the hands: the socket contents are destroyed.
	/// </summary>
	public void DetachEquipAll()
	{
		PlayerModelInfo modelInfo = GetComponent<PlayerModelInfo>();
		if( modelInfo != null )
		{
			DetachSocket( modelInfo.WeaponL );
			DetachSocket( modelInfo.WeaponR );
		}
		WeaponL = null;
		WeaponR = null;
		WeaponCode = -1;
	}

	static void DetachSocket( Transform[] _sockets )
	{
		if( _sockets == null )
			return;
		foreach( Transform socket in _sockets )
		{
			if( socket == null )
				continue;
			for( int i = socket.childCount - 1; i >= 0; i-- )
				Destroy( socket.GetChild( i ).gameObject );
		}
	}
}
