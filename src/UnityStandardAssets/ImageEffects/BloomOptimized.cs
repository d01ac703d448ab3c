/*
 * Optimized bloom options: HDR usage and screen blending of the bloom.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off,
	}

	public enum BloomScreenBlendMode 
	{
		Screen = 0,
		Add = 1,
	}
}
