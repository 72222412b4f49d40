/*
 * Draws a blue wire sphere of explosionRadius in the editor while the object is selected.
 */
using UnityEngine;

public class DebugDisplaySphere : MonoBehaviour
{
    public float explosionRadius = 1.0f;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
