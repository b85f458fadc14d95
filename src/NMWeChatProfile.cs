/*
 * Immutable record of one WeChat profile, filled in once through the constructor and exposed
 * through get-only properties. RequestMyProfileDelegate and RequestFriendsDelegate in NMWeChat
 * hand these profiles to callbacks.
 */
using System;


public class NMWeChatProfile
{
    public NMWeChatProfile(string playerID, string weChatID, string nickname, string profileImageURL, string profileThumbnailImageURL, string province, string gender, string city, string gpsCity, float distance, bool isFriend, long timestamp, string lang, string country)
    {
        // The constructor is the only place the fields are assigned, and it stores each argument
        // as given, nulls included, with no checks.
        this.playerID = playerID;
        this.weChatID = weChatID;
        this.nickname = nickname;
        this.profileImageURL = profileImageURL;
        this.profileThumbnailImageURL = profileThumbnailImageURL;
        this.province = province;
        this.gender = gender;
        this.city = city;
        this.gpsCity = gpsCity;
        this.distance = distance;
        this.isFriend = isFriend;
        this.timestamp = timestamp;
        this.lang = lang;
        this.country = country;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="NMWeChatProfile"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="NMWeChatProfile"/>.</returns>
    public override string ToString()
    {
        // Concatenation prints null strings as empty. Distance uses the current culture, so 1.5
        // prints as "1,5" under a culture with a comma decimal separator, and IsFriend prints as
        // True or False.
        return "[NMWeChatProfile PlayerID=" + this.playerID 
            + ", WeChatID="+ this.weChatID 
            + ", Nickname="+ this.nickname
            + ", ProfileImageURL="+ this.profileImageURL
            + ", ProfileThumbnailImageURL="+ this.profileThumbnailImageURL
            + ", Province="+ this.province
            + ", Gender="+ this.gender
            + ", City="+ this.city
            + ", GpsCity="+ this.gpsCity
            + ", Distance="+ this.distance
            + ", IsFriend="+ this.isFriend
            + ", Timestamp="+ this.timestamp
            + ", Lang="+ this.lang
            + ", Country="+ this.country
            + "]";;
    }

    /// <summary>
    /// Fields without a modifier are private, so they stay read-only from outside through the
    /// properties below.
    /// </summary>
    string playerID;
    string weChatID;
    string nickname;
    string profileImageURL;
    string profileThumbnailImageURL;
    string province;
    string gender;
    string city;
    string gpsCity;
    float distance;
    bool isFriend;
    long timestamp;
    string lang;
    string country;

    public string PlayerID {
        get {return this.playerID;}
    }

    public string WeChatID {
        get {return this.weChatID;}
    }

    public string Nickname {
        get {return this.nickname;}
    }

    public string ProfileImageURL {
        get {return this.profileImageURL;}
    }

    public string ProfileThumbnailImageURL {
        get {return this.profileThumbnailImageURL;}
    }

    public string Province {
        get {return this.province;}
    }

    public string Gender {
        get {return this.gender;}
    }

    public string City {
        get {return this.city;}
    }

    public string GpsCity {
        get {return this.gpsCity;}
    }

    public float Distance{
        get {return this.distance;}
    }

    public bool IsFriend {
        get {return this.isFriend;}
    }

    public long Timestamp {
        get {return this.timestamp;}
    }

    public string Lang {
        get {return this.lang;}
    }

    /// <summary>
    /// Counrty returns the country field passed to the constructor.
    /// </summary>
    public string Counrty {
        get {return this.country;}
    }

}
