namespace SecureValues
{
	/// <summary>
	/// The same secure float as TORRALOR.TorraLorFloat, under the name the actors use.
	/// </summary>
	[System.Serializable]
	public class TorraLorFloat : TORRALOR.TorraLorFloat
	{
		public TorraLorFloat() : base( 0.0f )
		{
		}

		public TorraLorFloat( float _value ) : base( _value )
		{
		}
	}
}
