/// <summary>
/// A post (mailbox) purpose row (only held in a static slot; src reads no member).
/// </summary>
public class PostPurposeData
{
}
