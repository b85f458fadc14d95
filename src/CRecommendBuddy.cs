/*
 * Holds recommended-buddy data. CRecommendBuddy is a plain record whose numeric fields default to
 * -1 and whose name strings default to empty. CRecommendBuddyList keeps CFriendInfo entries in a
 * SerializableDictionary keyed by the number passed to AddRecommendBuddy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class CRecommendBuddy
{
	public string kakaoUSN;

    public Int64 dbUSN = -1;

    public string nickName = string.Empty;
    
    public string lowerNickName = string.Empty;

    public int mainCharCode = -1;

    public Int64 loginDate = -1;

    public Int64 logoutDate = -1;

    public CRecommendBuddy()
	{
	
	}
}


[Serializable]
public class CRecommendBuddyList
{
    SerializableDictionary<Int64, CFriendInfo> RecommendBuddy = new SerializableDictionary<Int64, CFriendInfo>();

    public CRecommendBuddyList() { }

    public SerializableDictionary<Int64, CFriendInfo> GetRecommendBuddy
    {
        get{ return RecommendBuddy; }
    }

    /// <summary>
    /// The scan stops at the first value whose usn equals _usn, removes the key _usn, and then adds
    /// the new entry under that key.
    /// </summary>
    public void AddRecommendBuddy( Int64 _usn, CFriendInfo _recommend )
    {
        foreach( var val in RecommendBuddy.Values )
        {
            if( val.usn == _usn )
            {
                DelRecommendBuddy( _usn );
                break;
            }
        }

        RecommendBuddy.Add( _usn, _recommend );
    }

    public void DelRecommendBuddy( Int64 _usn )
    {
        RecommendBuddy.Remove( _usn );
    }

    public void ClearRecommendBuddy()
    {
        if( RecommendBuddy == null )
            return;

        RecommendBuddy.Clear();
    }

}
