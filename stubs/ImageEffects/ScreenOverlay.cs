// Stand-in for Standard Assets' ScreenOverlay image effect (a renderer part), not its code: it
// keeps the intensity that the scripts set; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ScreenOverlay : MonoBehaviour
	{
		public float intensity = 1;
	}
}
