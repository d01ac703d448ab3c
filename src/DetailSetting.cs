/*
 * Lowers an object's level of detail according to the "Detail" player preference by rewriting its
 * LODGroup. Awake caches the group's original LODs. ApplyDetail restores that cache and re-enables
 * all five LOD12345 objects, then overwrites the finest levels with a coarser one and deactivates
 * the same number of leading LOD12345 entries. It runs once in Start and can be called again after
 * the setting changes.
 */
using UnityEngine;

public class DetailSetting : MonoBehaviour
{
	// Ce script change le niveau de détails sur les objets.
	private LOD[] LODs;
	public GameObject[] LOD12345;

	/// <summary>
	/// Holds the original LODs captured in Awake; restoring them first keeps repeated ApplyDetail
	/// calls from compounding reductions.
	/// </summary>
	private LOD[] startLOD;

	private void Awake()
	{
		startLOD = GetComponent<LODGroup>().GetLODs();
	}

	private void Start()
	{
		ApplyDetail();
	}

	public void ApplyDetail()
	{
		// Assumes LOD12345 holds at least five objects. Any "Detail" value other than the four
		// named ones, including an unset key, leaves full detail.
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
			// Read back after the restore, so these are the original levels.
			LODs = GetComponent<LODGroup>().GetLODs();
			var reduced = new LOD[LODs.Length];
			for (int i = 0; i < reduced.Length; i++) reduced[i] = LODs[i];
			var replaced = reduced[0];
			reduced[0] = reduced[1];
			// LOD is a struct, so this edits only slot 0's own copy: slot 1 keeps its height, and
			// slot 0 now shows LOD1's renderers down to LOD0's old threshold.
			reduced[0].screenRelativeTransitionHeight = replaced.screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			GetComponent<LODGroup>().SetLODs(reduced);
		}
		else if (PlayerPrefs.GetString("Detail") == "Med")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var reduced = new LOD[LODs.Length];
			for (int i = 0; i < reduced.Length; i++) reduced[i] = LODs[i];
			var replaced = new[] {reduced[0], reduced[1]};
			// Example: with heights 0.6, 0.3 and 0.1, slots 0 and 1 both show LOD2's renderers at
			// 0.6 and 0.3, so LOD2 is visible from the closest range down to 0.1.
			reduced[0] = reduced[2];
			reduced[0].screenRelativeTransitionHeight = replaced[0].screenRelativeTransitionHeight;
			reduced[1] = reduced[2];
			reduced[1].screenRelativeTransitionHeight = replaced[1].screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			LOD12345[1].SetActive(false);
			GetComponent<LODGroup>().SetLODs(reduced);
		}
		else if (PlayerPrefs.GetString("Detail") == "Low")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var reduced = new LOD[LODs.Length];
			for (int i = 0; i < reduced.Length; i++) reduced[i] = LODs[i];
			var replaced = new[] {reduced[0], reduced[1], reduced[2]};
			reduced[0] = reduced[3];
			reduced[0].screenRelativeTransitionHeight = replaced[0].screenRelativeTransitionHeight;
			reduced[1] = reduced[3];
			reduced[1].screenRelativeTransitionHeight = replaced[1].screenRelativeTransitionHeight;
			reduced[2] = reduced[3];
			reduced[2].screenRelativeTransitionHeight = replaced[2].screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			LOD12345[1].SetActive(false);
			LOD12345[2].SetActive(false);
			GetComponent<LODGroup>().SetLODs(reduced);
		}
		else if (PlayerPrefs.GetString("Detail") == "VLow")
		{
			LODs = GetComponent<LODGroup>().GetLODs();
			var reduced = new LOD[LODs.Length];
			for (int i = 0; i < reduced.Length; i++) reduced[i] = LODs[i];
			var replaced = new[] {reduced[0], reduced[1], reduced[2], reduced[3]};
			reduced[0] = reduced[4];
			reduced[0].screenRelativeTransitionHeight = replaced[0].screenRelativeTransitionHeight;
			reduced[1] = reduced[4];
			reduced[1].screenRelativeTransitionHeight = replaced[1].screenRelativeTransitionHeight;
			reduced[2] = reduced[4];
			reduced[2].screenRelativeTransitionHeight = replaced[2].screenRelativeTransitionHeight;
			reduced[3] = reduced[4];
			reduced[3].screenRelativeTransitionHeight = replaced[3].screenRelativeTransitionHeight;
			LOD12345[0].SetActive(false);
			LOD12345[1].SetActive(false);
			LOD12345[2].SetActive(false);
			LOD12345[3].SetActive(false);
			GetComponent<LODGroup>().SetLODs(reduced);
		}
	}
}
