using System.Collections.Generic;
using UnityEngine;

// for LitJson
using LitJson;

public class NMWeChat
{
    /// <summary>
    /// The delegate definition
    /// </summary>
    public delegate void RequestMyProfileDelegate(NMResult result, NMWeChatProfile weChatProfile);
    /// <summary>
    /// Friends arrive split into two lists: those who use the app and those who do not.
    /// </summary>
    public delegate void RequestFriendsDelegate(NMResult result, List<NMWeChatProfile> appFriendProfileList, List<NMWeChatProfile> nonAppFriendProfileList);


    /// <summary>
    /// Requests the WeChat my profile.
    /// <para>After login fenreto authentication server, your profile was requested as callback.</para>
    /// </summary>
    public static void RequestMyProfile(RequestMyProfileDelegate callback)
    {
        NMLog.Log("RequestMyProfile");


        // This number is both the key for the callback in the map and the argument to the native
        // call, so the two must stay the same value.
        int handlerNum = NMUnityController.getHandlerNum();

        // With a null callback nothing is registered, but the native request is still sent.
        if(callback != null) {
            NMUnityController.sHandlerMap.Add(handlerNum, callback);
        }

        NMUnityController.nm_weChat_requestMyProfile(handlerNum);
    }

    /// <summary>
    /// Requests the WeChat app friends.
    /// <para>After login fenreto authentication server, wechat friend list was requested as callback.</para>
    /// </summary>
    public static void RequestFriends(RequestFriendsDelegate callback)
    {
        NMLog.Log("RequestFriends");


        int handlerNum = NMUnityController.getHandlerNum();

        if(callback != null) {
            NMUnityController.sHandlerMap.Add(handlerNum, callback);
        }

        NMUnityController.nm_weChat_requestFriends(handlerNum);
    }
}
