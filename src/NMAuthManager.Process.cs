  /*
   * Turns the auth server's text answers into an NMResult plus the data each call returns, and
   * hands both to the caller's delegate. Each ProcessData overload parses the text with
   * ParseAnswer. Text that is not a JSON object becomes a PROCESSING_FAILED result whose message
   * is the raw text; otherwise ReadResult takes the code and message from the object. Data is read
   * only when the result reports success, and on failure the delegate receives null data.
   */
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using LitJson;
  using UnityEngine;

  /// <summary>
  /// Reads the auth server's JSON answers. Every answer carries "errorCode" (0 is success) and
  /// "errorMessage"; the rest depends on the call:
  /// signIn: "playerID", "gameToken".
  /// getFacebookPlayerID: "memberList", a list of { "facebookID", "playerID" } (methodday 1) or of
  /// { "playerID", "channelID" } (methodday -1).
  /// </summary>
  public partial class NMAuthManager
  {
      private NMResult ReadResult(string api, JsonData json)
      {
          // A missing errorCode counts as PROCESSING_FAILED, and a missing or null errorMessage
          // becomes an empty string.
          int code = json.Keys.Contains("errorCode") ? (int)json["errorCode"] : (int)NMErrorType.PROCESSING_FAILED;
          string message = json.Keys.Contains("errorMessage") && json["errorMessage"] != null ? json["errorMessage"].ToString() : string.Empty;
          return new NMResult(api, code, message);
      }

      private JsonData ParseAnswer(string text)
      {
          try
          {
              JsonData json = JsonMapper.ToObject(text);
              // A JSON array or a bare value yields null just like malformed text does, so callers
              // only ever see objects.
              return (json != null && json.IsObject) ? json : null;
          }
          catch (Exception)
          {
              return null;
          }
      }

      private static string ReadString(JsonData json, string key)
      {
          // Returns null for an absent key or a null value; any other value, numbers included,
          // comes back as its text.
          return (json.Keys.Contains(key) && json[key] != null) ? json[key].ToString() : null;
      }

      /// <summary>
      /// A successful sign-in keeps the player id and game token and sends the sign-in platform log.
      /// </summary>
      private void ProcessData(string text, SignInDelegate callback)
      {
          JsonData json = ParseAnswer(text);
          NMResult result = (json == null)
              ? new NMResult("NMAuthManager.SignIn", NMErrorType.PROCESSING_FAILED, text)
              : ReadResult("NMAuthManager.SignIn", json);

          if (result.IsSuccess())
          {
              // Either value may be null when a successful answer lacks it. On failure the stored
              // values are left as they were.
              playerID = ReadString(json, "playerID");
              gameToken = ReadString(json, "gameToken");
              SendSignInPlatformLog();
          }

          NMLog.Log("DraveLio Auth :: SignIn =>" + result);
          if (callback != null)
              callback(result);
      }

      /// <summary>
      /// Gives back the sent profiles that have a player id, with that player id.
      /// </summary>
      private void ProcessData(string text, List<NMFacebookProfile> facebookProfileList, GetFacebookPlayerIDDelegate callback)
      {
          JsonData json = ParseAnswer(text);
          NMResult result = (json == null)
              ? new NMResult("NMAuthManager.GetFacebookPlayerID", NMErrorType.PROCESSING_FAILED, text)
              : ReadResult("NMAuthManager.GetFacebookPlayerID", json);

          List<NMFacebookProfile> profiles = null;
          if (result.IsSuccess())
          {
              profiles = new List<NMFacebookProfile>();
              // Maps each facebookID to its playerID. A repeated facebookID keeps its last entry,
              // and members without a facebookID are skipped.
              Dictionary<string, string> playerIDs = new Dictionary<string, string>();
              if (json.Keys.Contains("memberList") && json["memberList"] != null && json["memberList"].IsArray)
              {
                  foreach (JsonData member in json["memberList"])
                  {
                      string facebookID = ReadString(member, "facebookID");
                      if (facebookID != null)
                          playerIDs[facebookID] = ReadString(member, "playerID");
                  }
              }

              // The output follows the order of the caller's list, not the server's. With members
              // a→p1 and b (no playerID), and profiles a, b and c sent, only one profile (p1, a)
              // is returned.
              foreach (NMFacebookProfile profile in facebookProfileList)
              {
                  string id;
                  if (playerIDs.TryGetValue(profile.FacebookID, out id) && id != null)
                      profiles.Add(new NMFacebookProfile(id, profile.FacebookID, null));
              }
          }

          if (callback != null)
              callback(result, profiles);
      }

      /// <summary>
      /// Gives back the channel ids in the order the server lists them.
      /// </summary>
      private void ProcessData(string text, GetChannelIDDelegate callback)
      {
          JsonData json = ParseAnswer(text);
          NMResult result = (json == null)
              ? new NMResult("NMAuthManager.GetChannelIDs", NMErrorType.PROCESSING_FAILED, text)
              : ReadResult("NMAuthManager.GetChannelIDs", json);

          List<string> channelIDs = null;
          if (result.IsSuccess())
          {
              channelIDs = new List<string>();
              if (json.Keys.Contains("memberList") && json["memberList"] != null && json["memberList"].IsArray)
              {
                  foreach (JsonData member in json["memberList"])
                  {
                      string channelID = ReadString(member, "channelID");
                      // Members without a channelID are dropped and duplicates are kept. A
                      // successful answer with no memberList gives an empty list rather than null.
                      if (channelID != null)
                          channelIDs.Add(channelID);
                  }
              }
          }

          if (callback != null)
              callback(result, channelIDs);
      }
  }
