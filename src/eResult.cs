/// <summary>
/// Result codes the server returns; callbacks treat 1 as success.
/// </summary>
public enum eResult
{
	SUCCESS = 1,
}
