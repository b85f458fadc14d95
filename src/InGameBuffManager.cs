/// <summary>
/// The in-game buff state behind the buff icon list; the list keeps one for the stage.
/// </summary>
public class InGameBuffManager
{
}
