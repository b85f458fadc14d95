/// <summary>
/// The forbidden-word manager GameClient keeps; names are checked by BannedStringManager.
/// </summary>
public class ForbiddenWordManger
{
}
