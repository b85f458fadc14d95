using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a trace of notable client events while tracing is switched on (the patch info's
/// bIxvaVelTraceToggle).
/// </summary>
public class IxvaVelTraceModule
{
    private static IxvaVelTraceModule _instance;
    public static IxvaVelTraceModule Instance
    {
        get
        {
            if (_instance == null)
                _instance = new IxvaVelTraceModule();
            return _instance;
        }
    }

    public bool enableTrace = false;

    private List<string> traceLines = new List<string>();

    public List<string> TraceLines
    {
        get { return traceLines; }
    }

    public void AddTraceLine(string line)
    {
        if (!enableTrace)
            return;

        string traceLine = System.DateTime.Now.ToString("HH:mm:ss") + " " + line;
        traceLines.Add(traceLine);
        Debug.Log("[Trace] " + traceLine);
    }
}
