// Stand-in for the AQUAS water lens effects (a renderer part), not its code: it keeps the water
// planes and camera that the scripts hand it; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AQUAS_Parameters
{
	[Serializable]
	public class GameObjects
	{
		public GameObject mainCamera;
		public List<GameObject> waterPlanes = new List<GameObject>();
	}
}

public class AQUAS_LensEffects : MonoBehaviour
{
	public AQUAS_Parameters.GameObjects gameObjects = new AQUAS_Parameters.GameObjects();
}
