/*
 * Bloom settings: basic or complex tweaking, and lens flare style.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex,
	}
	
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined,
	}
}
