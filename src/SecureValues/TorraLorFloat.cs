namespace SecureValues
{
	/// <summary>
	/// A float kept in memory as its bit pattern XOR-ed with a key of its own.
	/// </summary>
	[System.Serializable]
	public class TorraLorFloat
	{
		int m_Key;
		int m_Value;

		public TorraLorFloat() : this( 0.0f )
		{
		}

		public TorraLorFloat( float _value )
		{
			m_Key = UnityEngine.Random.Range( 1, int.MaxValue );
			set( _value );
		}

		public float get()
		{
			return System.BitConverter.Int32BitsToSingle( m_Value ^ m_Key );
		}

		public bool set( float _value )
		{
			m_Value = System.BitConverter.SingleToInt32Bits( _value ) ^ m_Key;
			return get().Equals( _value );
		}
	}
}
