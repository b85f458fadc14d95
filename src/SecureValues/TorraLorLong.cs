namespace SecureValues
{
	/// <summary>
	/// A long kept in memory XOR-ed with a key of its own.
	/// </summary>
	[System.Serializable]
	public class TorraLorLong
	{
		long m_Key;
		long m_Value;

		public TorraLorLong() : this( 0L )
		{
		}

		public TorraLorLong( long _value )
		{
			m_Key = ( (long)UnityEngine.Random.Range( 1, int.MaxValue ) << 32 ) | (uint)UnityEngine.Random.Range( 1, int.MaxValue );
			set( _value );
		}

		public long get()
		{
			return m_Value ^ m_Key;
		}

		public bool set( long _value )
		{
			m_Value = _value ^ m_Key;
			return get() == _value;
		}
	}
}
