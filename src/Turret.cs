using UnityEngine;

/// <summary>
/// Marks a mounted gun: it fires silently and refills its magazine after three seconds.
/// </summary>
public class Turret : MonoBehaviour
{
}
