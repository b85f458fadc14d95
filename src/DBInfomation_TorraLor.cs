/// <summary>
/// Holds an entry's Name and IconName in SecureString and its Code and Class in
/// TORRALOR.TorraLorInt wrappers, copied from a DBInfomation record. Unlike the other copy classes
/// here, SetData leaves the source untouched, with no DataClear call.
/// </summary>
public class DBInfomation_TorraLor
{
    private TORRALOR.TorraLorInt _TORRALOR_Code;
    private TORRALOR.TorraLorInt _TORRALOR_Class;

    private SecureString _Name;
    private SecureString _IconName;
    
	public DBInfomation_TorraLor()
	{

	}

	public DBInfomation_TorraLor( DBInfomation _Data )
	{
		Init();
		SetData( _Data );
	}

	/// <summary>
	/// Virtual, so a subclass can extend it. It must run before SetData or any property, since the
	/// parameterless constructor leaves all four objects null.
	/// </summary>
	public virtual void Init()
	{
        _Name = new SecureString();
        _IconName = new SecureString();
        _TORRALOR_Code = new TORRALOR.TorraLorInt();
        _TORRALOR_Class = new TORRALOR.TorraLorInt();
	}

	public void SetData( DBInfomation _Data )
	{
        Name = _Data.Name;
        IconName = _Data.IconName;
        Code = _Data.Code;
        Class = _Data.Class;
	}
    
    public string Name
    {
        get { return _Name.GetData(); }
        set { _Name.SetData( value ); }
    }
    
    public string IconName
    {
        get { return _IconName.GetData(); }
        set { _IconName.SetData( value ); }
    }

    public int Code
    {
        get { return _TORRALOR_Code.get(); }
        set { bool _result = _TORRALOR_Code.set( value ); }
    }

    public int Class
    {
        get { return _TORRALOR_Class.get(); }
        set { bool _result = _TORRALOR_Class.set( value ); }
    }
}
