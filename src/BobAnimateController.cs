using UnityEngine;

/// <summary>
/// Sits on the player's model; PlayerController finds it among its children.
/// </summary>
public class BobAnimateController : MonoBehaviour
{
}
