/*
 * Antialiasing algorithm choices, spanning FXAA, NFAA, SSAA and DLAA variants.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public enum AAMode
	{
		FXAA2,
		FXAA3Console,
		FXAA1PresetA,
		FXAA1PresetB,
		NFAA,
		SSAA,
		DLAA
	}
}
