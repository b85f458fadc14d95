/// <summary>
/// A request waiting in HttpGameServer_PacketDispatcher's queue. Process sends it; processing
/// stays true until the request has finished.
/// </summary>
public interface IPostable
{
    string url { get; set; }
    bool processing { get; set; }

    void Process();
}
