// Stand-in for Unity's post-processing stack v1 (a renderer part), not its code: the profile keeps
// the vignette settings that the scripts set; nothing is drawn.
namespace UnityEngine.PostProcessing
{
	public class VignetteModel
	{
		public struct Settings
		{
			public Color color;
			public float intensity;
		}

		public Settings settings;
	}

	public class PostProcessingProfile : ScriptableObject
	{
		public VignetteModel vignette = new VignetteModel();
	}
}
