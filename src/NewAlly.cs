using UnityEngine;

/// <summary>
/// Marks a soldier who joins the player's side; his guns reload through his animator.
/// </summary>
public class NewAlly : MonoBehaviour
{
}
