/// <summary>
/// The lines of one medal's description, shown on its button once it is earned.
/// </summary>
[System.Serializable]
public class MedalInfo
{
	public string[] info;
}
