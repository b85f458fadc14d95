/*
 * Forwards app events, purchases, session measurement, user names, breadcrumbs and handled
 * exceptions to external SDKs through one shared static instance. Every method except
 * MeasureSession returns early when the editor flag is set, so those SDK calls are skipped then.
 */
using UnityEngine;
using System;

public class ThirdParytSDKManager : MonoBehaviour {

	bool isEditorMode;
	static ThirdParytSDKManager m_Instance;

	/// <summary>
	/// Creates the shared instance on first access and returns that same one afterwards.
	/// </summary>
	public static ThirdParytSDKManager instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new ThirdParytSDKManager();
			}
			return m_Instance;
		}
	}

	public void GrowMobileReportOpen()
	{
		if(isEditorMode)
			return;

		GrowMobileSDK.reportOpen();
	}

	public void GrowMobileAction(string placement, string quantity)
	{
		if(isEditorMode)
			return;

		GrowMobileSDK.reportAction(placement, quantity);
	}

	public void GrowMobilePurchase(string currency, string amount)
	{
		if(isEditorMode)
			return;

		GrowMobileSDK.reportInAppPurchase("CURRENCY_CODE", 1.99f);
	}

	public void MATBindingInit()
	{
		if(isEditorMode)
			return;

		// Init, package name and session measurement are issued in this order; MeasureSession
		// below repeats only the last step.
		MATSDK.MATBinding.Init("YOUR_MAT_ADVERTISER_ID", "YOUR_MAT_CONVERSION_KEY");
		MATSDK.MATBinding.SetPackageName(IxvaVelSDKCommonVal.packageName);
		MATSDK.MATBinding.MeasureSession();
	}

	/// <summary>
	/// Unlike its neighbours, this skips the editor-flag check.
	/// </summary>
	public void MeasureSession()
	{
		MATSDK.MATBinding.MeasureSession();
	}

	public void CrittercismInit()
	{
		if(isEditorMode)
			return;

		CrittercismAndroid.Init("YOUR_CRITTERCISM_APP_ID");
	}

	public void CrittercismSetUser(string userid)
	{
		if(isEditorMode)
			return;

		CrittercismAndroid.SetUsername(userid);
	}

	public void CrittercismBreadcrum(string param)
	{
		if(isEditorMode)
			return;

		CrittercismAndroid.LeaveBreadcrumb(param);
	}

	public void CrittercismLogHandledException(Exception e)
	{
		if(isEditorMode)
			return;

		CrittercismAndroid.LogHandledException(e);
	}
}
