/// <summary>
/// The phase of the mission reached; the end of the game sets it back to 0.
/// </summary>
public static class Phases
{
	public static int phase;
}
