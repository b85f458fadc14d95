namespace SecureValues
{
	/// <summary>
	/// An int kept in memory XOR-ed with a key of its own, so the plain value is never stored.
	/// </summary>
	[System.Serializable]
	public class SecureInt
	{
		int m_Key;
		int m_Value;

		public SecureInt() : this( 0 )
		{
		}

		public SecureInt( int _value )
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

		/// <summary>
		/// Reads as its plain value where an int is expected (e.g. a comparison with 0).
		/// </summary>
		public static implicit operator int( SecureInt _value )
		{
			return _value.get();
		}
	}
}
