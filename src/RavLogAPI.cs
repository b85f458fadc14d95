using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game log sender: FenretoLog hands it one line per event (category and fields), which it
/// keeps in order and writes to the console.
/// </summary>
public class RavLogAPI
{
    private List<string> sentLines = new List<string>();

    public List<string> SentLines
    {
        get { return sentLines; }
    }

    public void Send(string category, string fields)
    {
        string line = category + " " + fields;
        sentLines.Add(line);
        Debug.Log("[GameLog] " + line);
    }
}
