using UnityEngine;

/// <summary>
/// A floating text billboard (damage, critical, damage taken by the player, healing), shown by
/// its HUDText.
/// </summary>
public class ActiveUIHUD : ActiveUI
{
	public enum HUDTextType
	{
		Damage,
		Critical,
		PlayerDamaged,
		Healing,
	}

	public HUDText logic;

	/// <summary>
	/// How many texts this billboard is made to show at once.
	/// </summary>
	public uint textCount;

	/// <summary>
	/// The player's texts are named "playerHUD": ActiveUIPool keeps them over the player only.
	/// </summary>
	public static ActiveUIHUD Create(HUDTextType type, uint count)
	{
		ActiveUIPool pool = ActiveUIPool.Instance;
		GameObject prefab = null;
		string objectName = type.ToString();
		switch (type)
		{
			case HUDTextType.Damage:
				prefab = pool.damageTextPrefab;
				break;
			case HUDTextType.Critical:
				prefab = pool.crirticalTextPrefab;
				break;
			case HUDTextType.PlayerDamaged:
				prefab = pool.playerDamagedTextPrefab;
				objectName = "playerHUD";
				break;
			case HUDTextType.Healing:
				prefab = pool.healingTextPrefab;
				objectName = "playerHUD";
				break;
		}

		GameObject obj = MakeObject(prefab, objectName);

		ActiveUIHUD hud = obj.GetComponent<ActiveUIHUD>();
		if (hud == null)
		{
			hud = obj.AddComponent<ActiveUIHUD>();
		}

		hud.logic = obj.GetComponentInChildren<HUDText>();
		if (hud.logic == null)
		{
			hud.logic = obj.AddComponent<HUDText>();
		}
		hud.logic.HUDType = type;
		hud.textCount = count;

		return hud;
	}

	public void Add(object text, Color color, float stayDuration)
	{
		logic.Add(text, color, stayDuration);
	}
}
