/// <summary>
/// String constants naming animation states, from awake and summon through atk, dash and win; the
/// class is abstract and only groups them.
/// </summary>
public abstract class Anime {
	public const string Awake = "awake";
	public const string Death = "death";
	public const string Dull = "dull";
	public const string Summon = "summon";
	public const string Hold = "hold";
	public const string Move = "move";
	public const string Atk = "atk";
	public const string Sleep = "sleep";
	public const string Dash = "dash";
	public const string Win = "win";
}
