using System;
using UnityEngine;

/// <summary>
/// Shows that a download or connection is under way (an indicator with its message) and reports
/// its failure in a popup whose OK runs the caller's action.
/// </summary>
public class ServerConnetCheck : MonoBehaviour
{
    public enum CONNET_ERROR_TYPE
    {
        None,
        Rebuild_The_AssetBundle_To_Fix_This_Error,
        Already_Loaded,
        Unknown,
    }

    private static IIndicator connectIndicator = null;

    public static void ConnetStart(MonoBehaviour owner, string message)
    {
        StopIndicator();
        connectIndicator = IndicatorManager.StartIndicator(message);
    }

    public static void ConnetOk()
    {
        StopIndicator();
    }

    public static void ConnetError(string error, Action onOk)
    {
        StopIndicator();
        ShowError(error, onOk);
    }

    public static void ConnetError_MsgBoxOKAction(string error, Action onOk)
    {
        StopIndicator();
        ShowError(error, onOk);
    }

    /// <summary>
    /// The kind of a download error, from the error text the engine gives.
    /// </summary>
    public static CONNET_ERROR_TYPE ConveteServerErrorMsg(string error)
    {
        if (string.IsNullOrEmpty(error))
            return CONNET_ERROR_TYPE.None;

        string text = error.ToLower();
        if (text.Contains("rebuild the assetbundle to fix this error"))
            return CONNET_ERROR_TYPE.Rebuild_The_AssetBundle_To_Fix_This_Error;
        if (text.Contains("already loaded"))
            return CONNET_ERROR_TYPE.Already_Loaded;

        return CONNET_ERROR_TYPE.Unknown;
    }

    static void StopIndicator()
    {
        if (connectIndicator != null)
        {
            connectIndicator.Stop();
            connectIndicator = null;
        }
    }

    static void ShowError(string error, Action onOk)
    {
        Debug.Log("[ServerConnetCheck] " + error);
        MessageBox.Show(string.Empty, error, true, () =>
        {
            if (onOk != null)
                onOk();
        }, MessageBox.PopupDepth.Topmost);
    }
}
