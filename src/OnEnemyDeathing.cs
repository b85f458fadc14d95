/// <summary>
/// Called when a dying enemy has finished fading out.
/// </summary>
public delegate void OnEnemyDeathing();
