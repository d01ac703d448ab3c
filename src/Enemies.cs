using UnityEngine;

/// <summary>
/// A soldier on the other side; his guns aim at attackTarget.
/// </summary>
public class Enemies : MonoBehaviour
{
	public Transform attackTarget;
}
