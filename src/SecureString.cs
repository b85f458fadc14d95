/*
 * Stores a string as a char array XORed with one key shared by every instance. The first instance
 * constructed picks the key at random, and SetData XORs each char in while GetData XORs it back
 * out.
 */
using System;
using UnityEngine;

/// <summary>
/// Provides a secure way to store and handle string values. Use this class instead of regular string when string value should be hidden.
/// </summary>
public class SecureString
{
    private char[] StrDataArray;        // 암호화 된 스트링

    public SecureString()
    {
        Init();
    }


    private static TORRALOR.TorraLorInt _TORRALOR_Key = new TORRALOR.TorraLorInt( 0 );
    private static bool bInit = false;

    private void Init()
    {
        if( bInit == true )
        {
            return;
        }

        bInit = true;

        // Range gives a value from -32000 to 31999. The cast to char in SetData and GetData keeps
        // the low 16 bits, so a key of -1 acts as 0xFFFF.
        int tempKey = UnityEngine.Random.Range(-32000, 32000);

        bool _result = _TORRALOR_Key.set(tempKey);
    }

    public void SetData( string _Data )
    {
        StrDataArray = new char[0];

        if( _Data == null )
        {
            return;
        }

        if( _Data.Length == 0 )
        {
            return;
        }
        
        char Key = (char)(_TORRALOR_Key.get());
        char[] charArray = _Data.ToCharArray();

        StrDataArray = new char[charArray.Length];

        for( int i = 0; i < charArray.Length; i ++)
        {
            StrDataArray[i] = (char)(charArray[i] ^ Key);
        }
        
    }

    public string GetData()
    {
        // Null only before any SetData. After SetData with null or empty input the array is empty
        // and an empty string is returned.
        if( StrDataArray == null )
        {
            return null;
        }

        char Key = (char)(_TORRALOR_Key.get());
        char[] charArray = new char[StrDataArray.Length];

        for (int i = 0; i < StrDataArray.Length; ++i)
            charArray[i] = (char)(StrDataArray[i] ^ Key);

        string _data = new string(charArray);

        return _data;
    }
}
