/*
 * A pickup that gives an object named "Player" one health point, capped at its maximum, and then
 * destroys itself.
 */
using UnityEngine;

public class IncreaseHealth : MonoBehaviour
{
    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.name == "Player")
        {
            var player = col.gameObject.GetComponent<PlayerController>();

            player.currentHp++;

            if(player.currentHp > player.hp)
            {
                player.currentHp = player.hp;
            }

            Destroy(this.gameObject);
        }
    }
}
