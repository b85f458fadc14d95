namespace TORRALOR
{
	/// <summary>
	/// An int kept in memory XOR-ed with a key of its own, so the plain value is never stored.
	/// </summary>
	[System.Serializable]
	public class TorraLorInt
	{
		int m_Key;
		int m_Value;

		public TorraLorInt() : this( 0 )
		{
		}

		public TorraLorInt( int _value )
		{
			m_Key = UnityEngine.Random.Range( 1, int.MaxValue );
			set( _value );
		}

		public int get()
		{
			return m_Value ^ m_Key;
		}

		public bool set( int _value )
		{
			m_Value = _value ^ m_Key;
			return get() == _value;
		}
	}
}
