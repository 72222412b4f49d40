/*
 * Pushes the body in the current movement direction for a short burst while a trail shows, then
 * blocks another dash for a cooldown. The Dashing coroutine sets IsDashing and canDash through
 * both phases. OnDisable resets those values because disabling stops the coroutine partway
 * through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dash : MonoBehaviour
{
    public bool IsDashing { get; set; }

    PlayerController player;

    Coroutine dashCo;

    TrailRenderer tr;

    private bool canDash = true;
    private float cooldownTimer = 2f;
    private float dashDuration = 0.25f;
    private float dashForce = 75f;

    private void Awake()
    {
        player = GetComponent<PlayerController>();
        tr = GetComponent<TrailRenderer>();
        tr.enabled = false;
    }

    public void ActivateDash()
    {
        if(canDash)
        {
            DashCoSafetyWrapper();
        }      
    }

    private void DashCoSafetyWrapper()
    {
        // Any coroutine still held is stopped first so two dashes never push at once.
        if (dashCo != null)
        {
            StopCoroutine(dashCo);
        }

        dashCo = StartCoroutine(Dashing());
    }

    private void OnDisable()
    {
        // Deactivation, as on death, stops the coroutine before it restores these.
        IsDashing = false;
        tr.enabled = false;
        canDash = true;
    }

    private IEnumerator Dashing()
    {
        tr.enabled = true;
        IsDashing = true;
        canDash = false;

        float dashTimer = dashDuration;

        // The direction is captured once, so steering mid-dash doesn't bend it, and zero movement
        // input gives no push.
        Vector3 dir = new Vector3(player.controlInputs.InputVector.x, 0, player.controlInputs.InputVector.y);

        while (dashTimer > 0)
        {
            dashTimer -= Time.deltaTime;
            // Force is added every frame, with the timer reduced by frame time, for about 0.25 s.
            player.rigidBody.AddForce(dir * dashForce);
            yield return null;
        }

        IsDashing = false;
        tr.enabled = false;

        // The trail and IsDashing end with the burst, but canDash stays false for 2 s more.
        yield return new WaitForSeconds(cooldownTimer);

        canDash = true;
    }
}
