/*
 * Moves a projectile along a flat direction once InitBullet sets it, then damages the first other
 * player it touches. It destroys itself on a hit or when no camera sees it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    PlayerController shooter;

    Vector3 direction;

    float shootForce = 8.5f;
    int damage = 1;

    bool isActivated = false;

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    public void InitBullet(PlayerController player, Vector3 dir)
    {
        shooter = player;

        // Stick X maps to world X and stick Y to negated world Z, so (0, 1) becomes (0, 0, -1).
        direction = new Vector3(dir.x, 0, -dir.y);

        isActivated = true;
    }

    private void Update()
    {
        if (isActivated)
        {
            // The direction isn't normalised, so speed scales with stick tilt: (0.5, 0) moves at
            // 4.25 units per second.
            transform.position += direction * Time.deltaTime * shootForce;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponent<PlayerController>())
        {
            var hitPlayer = other.gameObject.GetComponent<PlayerController>();

            // Skipping the shooter stops a bullet spawned inside its owner from hitting them.
            if (hitPlayer != shooter)
            {
                other.gameObject.GetComponent<ITarget>().OnHit(damage);
                Destroy(this.gameObject);
            }
        }
    }
}
