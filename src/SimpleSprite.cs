/// <summary>
/// A plain sprite of the result screens; the game sets only its sprite name.
/// </summary>
public class SimpleSprite : UISprite
{
}
