using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the game-server requests one at a time, in the order they were registered. The next one
/// is started once the current one is no longer processing or its component is destroyed.
/// </summary>
public class HttpGameServer_PacketDispatcher : MonoBehaviour
{
    private Queue<IPostable> packets = new Queue<IPostable>();
    private IPostable current = null;

    public void RegistPacket(IPostable packet)
    {
        packets.Enqueue(packet);
    }

    void Update()
    {
        if (current != null && !IsFinished(current))
            return;

        current = null;
        if (packets.Count == 0)
            return;

        current = packets.Dequeue();
        current.Process();
    }

    static bool IsFinished(IPostable packet)
    {
        // A request component that was destroyed compares equal to null.
        Object component = packet as Object;
        if ((object)component != null && component == null)
            return true;

        return !packet.processing;
    }
}
