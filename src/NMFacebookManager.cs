/*
 * Keeps Facebook sign-in state in an abstract base class and gives out one shared instance, which
 * the Instance property creates as an NMFacebookUnity. The public methods come in pairs: one
 * starts an action and takes a callback or handler number, and an On-prefixed partner takes a
 * string result. Every body here is empty, so nothing happens until a subclass overrides them.
 * Protected fields hold the state, and read-only properties expose it.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class NMFacebookManager {
#region Fields
	#region Protected Static Fields
	/// <summary>
	/// Stays null until Instance is first read, then is shared by all callers.
	/// </summary>
	protected static NMFacebookManager instance;
	#endregion
	#region Protected Fields
	/// <summary>
	/// The base class only sets these to null in the constructor, so only subclasses can give them
	/// values.
	/// </summary>
	protected string exFacebookID;
	protected string exFacebookAccessToken;

	protected bool isSigned;
	protected string facebookID;
	protected string accessToken;

	protected InitializeDelegate initializeCallback;
	protected SignInDelegate signInCallback;

	/// <summary>
	/// There is one handler number per kind of request, and only subclass overrides read or write
	/// them.
	/// </summary>
	protected int requestMyProfileHandlerNum;
	protected int requestFriendsHandlerNum;
	protected int InviteFriendsHandlerNum;
	protected int requestInvitersHandlerNum;
	protected int deleteInvitersHandlerNum;
	protected int invitableFriendsHandlerNum;
	protected int postStatusUpdateHandlerNum;
	protected int postPhotoHandlerNum;
	#endregion
#endregion
#region Delegate Types
	public delegate void InitializeDelegate (NMResult result);
	public delegate void SignInDelegate (NMResult result);
#endregion
#region Properties
	public static NMFacebookManager Instance {
		get {
			if (instance == null) {
				// The first read builds the object, and later reads return that same object.
				instance = new NMFacebookUnity ();
			}
			return instance;
		}
	}

	public string ExFacebookID {
		get {
			return exFacebookID;
		}
	}

	public string ExFacebookAccessToken {
		get {
			return exFacebookAccessToken;
		}
	}

	public bool IsSigned {
		get {
			return isSigned;
		}
	}

	public string FacebookID {
		get {
			return facebookID;
		}
	}

	public string AccessToken {
		get {
			return accessToken;
		}
	}
#endregion
#region Constructors
	/// <summary>
	/// Being protected, it can only run through a subclass, and it starts signed out with every ID
	/// and token null.
	/// </summary>
	protected NMFacebookManager ()
	{
		exFacebookID = null;
		exFacebookAccessToken = null;

		isSigned = false;
		facebookID = null;
		accessToken = null;
	}
#endregion
#region Public Methods
	#region Network Methods
	/// <summary>
	/// The callback is neither stored nor called here, so it runs only if an override does so.
	/// </summary>
	public virtual void Initialize (string cbGameObject, InitializeDelegate callback)
	{}

	#region Social Methods
	public virtual void OnSignIn (string res)
	{}

	public virtual void SignIn (SignInDelegate callback)
	{}

	public virtual void OnRequestMyProfile (string res)
	{}

	public virtual void RequestMyProfile (int handlerNum)
	{}

	public virtual void OnRequestFriends (string res)
	{}

	public virtual void RequestFriends (int handlerNum)
	{}

	public virtual void OnInviteFriends (string res)
	{}

	public virtual void InviteFriends (string message, string title, int handlerNum)
	{}

	public virtual void OnRequestInviters (string res)
	{}

	public virtual void RequestInviters (int handlerNum)
	{}

	public virtual void OnDeleteInviters (string res)
	{}

	public virtual void OnDeletableInviters (string res)
	{}

	public virtual void DeleteInviters (List<string> playerIDList, int handlerNum)
	{}

	public virtual void OnPostStatusUpdate (string res)
	{}

	public virtual void PostStatusUpdate (string message, string name, string picture, string link, string caption, string description, int handlerNum)
	{}

	public virtual void OnPostPhoto (string res)
	{}

	public virtual void PostPhoto (string message, Texture2D texture, int handlerNum)
	{}
	#endregion
	#endregion
#endregion
}
