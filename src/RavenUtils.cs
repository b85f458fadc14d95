using UnityEngine;
using System;

#region RavenUtils
public static class RavenUtils
{
    public static string GetProjectName()
    {
        // Every "/Assets" occurrence is removed. For example, "/a/b/c/Assets" becomes "/a/b/c".
        string currentFolder = Application.dataPath.Replace( "/Assets" , string.Empty);

        string[] splitted = currentFolder.Split( new char[]{ '/' } );

        // This returns the last segment. For "/a/b/c" the split gives "", "a", "b", "c",
        // so the result is "c".
        return splitted[ splitted.Length - 1 ];
    }

    /// <summary>
    /// Uses the device's local date, formatted as yyyy_MM_dd when postfix is true and yyyy-MM-dd
    /// otherwise.
    /// </summary>
    public static string GetFormattedToday( bool postfix = false )
    {
        if( postfix )
            return string.Format( "{0:0000}_{1:00}_{2:00}", DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day );

        return string.Format( "{0:0000}-{1:00}-{2:00}", DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day );        
    }

    public static void ApplicationQuit()
    {
    }
}
#endregion RavenUtils
