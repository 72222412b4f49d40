/*
 * Fires bullets at a fixed interval while the player's right trigger stays held, using at most one
 * coroutine at a time. ActivateAttack starts the coroutine, and either the coroutine or OnDisable
 * clears its handle so a later call can start a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
    [SerializeField] private Bullet bulletPrefab;
    PlayerController player;

    private bool IsAttacking { get; set; }

    private Coroutine attackCo;

    private float attackCooldown = 0.5f;
    private bool canAttack = true;

    private void Awake()
    {
        player = GetComponent<PlayerController>();
    }

    public void ActivateAttack()
    {
        if(canAttack)
        {
            if (attackCo == null)
            {
                // A coroutine that is already running blocks a second one, so repeated calls while
                // the trigger is held don't stack fire rates.
                attackCo = StartCoroutine(Attacking());
            }        
        }      
    }

    private void OnDisable()
    {
        // Deactivation, as on death, stops the coroutine before it clears attackCo.
        IsAttacking = false;
        attackCo = null;
    }

    private IEnumerator Attacking()
    {
        IsAttacking = true;

        // The trigger is checked again after each wait, so a held trigger fires one bullet at once
        // and then one every 0.5 s.
        while (player.controlInputs.RightTriggerPressed)
        {
            SpawnBullet();
            yield return new WaitForSeconds(attackCooldown);
        }

        IsAttacking = false;
        attackCo = null;
    }

    private void SpawnBullet()
    {
        Bullet bullet = Instantiate(bulletPrefab, transform.position, transform.rotation);
        // The bullet is given its shooter so it can ignore that player, and the right-stick vector
        // read at spawn time as its travel direction.
        bullet.InitBullet(player, player.controlInputs.RightJoystickInputVector);
    }
}
