using UnityEngine;

public class DetailSetting : MonoBehaviour
{
	// Ce script change le niveau de détails sur les objets.
	private LOD[] LODs;
	public GameObject[] LOD12345;

	private LOD[] startLOD;

	private void Awake()
	{
		// Keeps the original LODs so each call starts from the same base.
		this.startLOD = GetComponent<LODGroup>().GetLODs();
	}

	private void Start()
	{
		DoShit();
	}

	/// <summary>
	/// This expects exactly five LOD objects and at least five LOD levels.
	/// </summary>
	public void DoShit()
	{
		// Everything is reset first, so calling this again after the setting changes does not
		// stack reductions. "VHigh" and unknown values keep full detail.
		LOD12345[0].SetActive(true);
		LOD12345[1].SetActive(true);
		LOD12345[2].SetActive(true);
		LOD12345[3].SetActive(true);
		LOD12345[4].SetActive(true);
		GetComponent<LODGroup>().SetLODs(startLOD);
		if (PlayerPrefs.GetString("Detail") == "VHigh")
		{
			return;
		}
		else if (PlayerPrefs.GetString("Detail") == "High")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var array = new LOD[LODs.Length];
			// LOD is a struct, so these are copies and editing them does not change LODs.
			for (int i = 0; i < array.Length; i++) array[i] = LODs[i];
			var lOD = array[0];
			// The first level draws the second level's renderers but keeps the first level's
			// switch height.
			array[0] = array[1];
			array[0].screenRelativeTransitionHeight = lOD.screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			GetComponent<LODGroup>().SetLODs(array);
		}
		else if (PlayerPrefs.GetString("Detail") == "Med")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var array = new LOD[LODs.Length];
			for (int i = 0; i < array.Length; i++) array[i] = LODs[i];
			// Both dropped levels draw level 2 but keep their own heights. For example, levels 0,
			// 1 and 2 all show the level-2 mesh, each switching at its original size.
			var lOD = new[] {array[0], array[1]};
			array[0] = array[2];
			array[0].screenRelativeTransitionHeight = lOD[0].screenRelativeTransitionHeight;
			array[1] = array[2];
			array[1].screenRelativeTransitionHeight = lOD[1].screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			LOD12345[1].SetActive(false);
			GetComponent<LODGroup>().SetLODs(array);
		}
		else if (PlayerPrefs.GetString("Detail") == "Low")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var array = new LOD[LODs.Length];
			for (int i = 0; i < array.Length; i++) array[i] = LODs[i];
			var lOD = new[] {array[0], array[1], array[2]};
			array[0] = array[3];
			array[0].screenRelativeTransitionHeight = lOD[0].screenRelativeTransitionHeight;
			array[1] = array[3];
			array[1].screenRelativeTransitionHeight = lOD[1].screenRelativeTransitionHeight;
			array[2] = array[3];
			array[2].screenRelativeTransitionHeight = lOD[2].screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			LOD12345[1].SetActive(false);
			LOD12345[2].SetActive(false);
			GetComponent<LODGroup>().SetLODs(array);
		}
		else if (PlayerPrefs.GetString("Detail") == "VLow")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var array = new LOD[LODs.Length];
			for (int i = 0; i < array.Length; i++) array[i] = LODs[i];
			var lOD = new[] {array[0], array[1], array[2], array[3]};
			array[0] = array[4];
			array[0].screenRelativeTransitionHeight = lOD[0].screenRelativeTransitionHeight;
			array[1] = array[4];
			array[1].screenRelativeTransitionHeight = lOD[1].screenRelativeTransitionHeight;
			array[2] = array[4];
			array[2].screenRelativeTransitionHeight = lOD[2].screenRelativeTransitionHeight;
			array[3] = array[4];
			array[3].screenRelativeTransitionHeight = lOD[3].screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			LOD12345[1].SetActive(false);
			LOD12345[2].SetActive(false);
			LOD12345[3].SetActive(false);
			GetComponent<LODGroup>().SetLODs(array);
		}
	}
}
