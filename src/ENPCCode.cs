/// <summary>
/// NPC codes of the dialogue data.
/// </summary>
public enum ENPCCode
{
	ENPCCode_Quest10013 = 10013,
	ENPCCode_Quest10014 = 10014,
	ENPCCode_Quest10015 = 10015,
	ENPCCode_Quest10016 = 10016,
}
