using UnityEngine;

namespace NS_ItemActor
{
	/// <summary>
	/// What one breakable item (a gold box) carries while in play: its prefab sets, its mass, the
	/// gold it gives and the item it dropped.
	/// </summary>
	public class ItemActorProperty : ActorProperty
	{
		public Animation Anim;
		public AudioSource AudSource;

		public EnemyBasicAnimationSet AnimSet;
		public EnemyAISet AISet;

		public float Mass;
		public int rwdGold;

		public GameObject DropItem;
	}
}
