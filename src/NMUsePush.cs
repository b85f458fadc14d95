using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Record pairing one notification ID with whether push is used for it. The values are set only
/// through the constructors and cannot change afterwards.
/// </summary>
public class NMUsePush
{
	private int notificationID;
	private bool isUse;

	public int NotificationID {
		get {
			return this.notificationID;
		}
	}

	public bool IsUse {
		get {
			return this.isUse;
		}
	}


	/// <summary>
	/// Initializes a new instance of the <see cref="NMUsePush"/> class.
	/// </summary>
	public NMUsePush () {
		// With no arguments the ID is 0 and push is on, so a default record counts as in use.
		this.notificationID = 0;
		this.isUse = true;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="NMUsePush"/> class.
	/// </summary>
	/// <param name="notificationID">Notification I.</param>
	/// <param name="isUse">If set to <c>true</c> is use.</param>
	public NMUsePush (int notificationID, bool isUse) {
		this.notificationID = notificationID;
		this.isUse = isUse;
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="NMUsePush"/>.
	/// </summary>
	/// <returns>A <see cref="System.String"/> that represents the current <see cref="NMUsePush"/>.</returns>
	public override string ToString () {
		return "[NMUsePush notificationID=" + this.notificationID + ", isUse=" + this.isUse + "]";
	}
}
