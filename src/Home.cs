/*
 * Runs a capture zone where players inside the trigger move a 0-to-1 ownership value shown on a
 * meter. A sole capturer who reaches 1 becomes the owner, and an owner's home that others drain to
 * 0 becomes unowned. Enter and exit events keep a head count and track the capturer and whether
 * the owner is present. OnTriggerStay does the per-step capture work, while Update drifts the
 * value when neither owner nor capturer is inside. Each new owner makes the game manager check
 * whether one player owns every home.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
    public PlayerController OwningPlayer { get; private set; }
    public bool IsOwned { get; private set; }

    private PlayerController attemptingToCapturePlayer;

    private bool isCapturingPlayerOnProperty;

    [SerializeField] private HomeOwnershipMeter meterFill;

    public bool isOwnerOnProperty;

    /// <summary>
    /// This count of occupants is clamped between 0 and the active player count. Capturing and
    /// owner refill only run when it is exactly 1.
    /// </summary>
    public int amountOfPlayersOnProperty;

    /// <summary>
    /// A value of 1 means fully held and 0 means unowned. It changes by a rate times frame time, so
    /// each tick field below is a per-second rate.
    /// </summary>
    private float percentToOwned = 0;

    private float notOwnedAndNoCapturePlayerTick = 1;
    private float notOwnedButCapturePlayerTick = 0.75f;
    private float notBeingCapturedButOwnedTick = 0.5f;
    private float ownedTickOnStay = 0.35f;

    private void Update()
    {
        // With neither owner nor capturer inside, an unowned home loses progress at 1 per second
        // and an owned one refills at 0.5 per second.
        if (!isOwnerOnProperty)
        {
            if (!isCapturingPlayerOnProperty)
            {
                if (percentToOwned > 0 && !IsOwned)
                {
                    AdjustPercentToOwned(-notOwnedAndNoCapturePlayerTick);
                }
                else if (percentToOwned < 1 && IsOwned)
                {
                    AdjustPercentToOwned(notBeingCapturedButOwnedTick);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            var player = other.gameObject.GetComponent<PlayerController>();

            amountOfPlayersOnProperty++;

            // The clamp stops extra enter events from pushing the count past the number of active
            // players.
            if (amountOfPlayersOnProperty > GameData.ActivePlayers)
            {
                amountOfPlayersOnProperty = GameData.ActivePlayers;
            }

            // An arriving player takes the capturer role only if it is free or already theirs, so
            // a second arrival leaves the first as capturer.
            if (attemptingToCapturePlayer == null|| attemptingToCapturePlayer == player)
            {
                isCapturingPlayerOnProperty = true;
                ChangeAttemptingToCapturePlayer(player);
            }

            if (OwningPlayer == player)
            {
                isOwnerOnProperty = true;
            }
        }      
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            // Leaving drops the capturer role but keeps progress; Update then drains it if the
            // home is unowned.
            if (other.gameObject.GetComponent<PlayerController>() == attemptingToCapturePlayer)
            {
                isCapturingPlayerOnProperty = false;
                attemptingToCapturePlayer = null;
            }

            if (other.gameObject.GetComponent<PlayerController>() == OwningPlayer)
            {
                isOwnerOnProperty = false;
            }

            // The count is floored at 0, so an exit without a matching counted enter can't go
            // negative.
            amountOfPlayersOnProperty--;

            if (amountOfPlayersOnProperty < 0)
            {
                amountOfPlayersOnProperty = 0;
            }
        }       
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            var player = other.gameObject.GetComponent<PlayerController>();

            //we are the owner

            if (OwningPlayer == attemptingToCapturePlayer)
            {
                // The owner never holds the capturer role for its own home.
                attemptingToCapturePlayer = null;
            }

            //if the property is owned,
            if (IsOwned)
            {
                //and the owner is not on the property,
                if (!isOwnerOnProperty && percentToOwned > 0)
                {
                    //and if a non-owning player sets foot on the property, they will start capturing the property from the owner 
                    if (amountOfPlayersOnProperty == 1)
                    {
                        attemptingToCapturePlayer = player;
                        isCapturingPlayerOnProperty = true;
                    }

                    // While the owner is away, progress drains at 0.35 per second however many
                    // others are inside, and reaching 0 releases the home.
                    AdjustPercentToOwned(-ownedTickOnStay);

                    if (percentToOwned <= 0)
                    {
                        ChangeOwnership(null);
                    }
                }
                else if (isOwnerOnProperty && percentToOwned <= 1)
                {
                    // The owner regains progress only when alone inside.
                    if (amountOfPlayersOnProperty == 1)
                    {
                        AdjustPercentToOwned(ownedTickOnStay);
                    }
                }
            }
            else
            {
                // On an unowned home only a sole occupant acts. They take the free capturer role,
                // advance if they already hold it, or take the role over once progress is at 0 and
                // nobody is marked as capturing.
                if (amountOfPlayersOnProperty == 1)
                {
                    if (attemptingToCapturePlayer == null)
                    {
                        if (OwningPlayer != player)
                        {
                            ChangeAttemptingToCapturePlayer(player);
                            isCapturingPlayerOnProperty = true;
                        }
                    }
                    else if (attemptingToCapturePlayer == player)
                    {
                        if (percentToOwned < 1) //capture mode
                        {
                            isCapturingPlayerOnProperty = true;

                            // IsOwned is false in this branch, so this adds 0.75 per second, and a
                            // capture from 0 takes about 1.33 s alone inside.
                            float increment = IsOwned ? ownedTickOnStay : notOwnedButCapturePlayerTick;

                            AdjustPercentToOwned(increment);

                            if (percentToOwned >= 1)
                            {
                                ChangeOwnership(player);
                            }
                        }
                    }
                    else if (attemptingToCapturePlayer != player && percentToOwned <= 0 && !isCapturingPlayerOnProperty)
                    {
                        if (OwningPlayer != player)
                        {
                            isCapturingPlayerOnProperty = true;
                            ChangeAttemptingToCapturePlayer(player);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Progress isn't clamped here and can pass 1 or 0 by one step. Callers compare with &gt;= 1
    /// and &lt;= 0, and ChangeOwnership snaps the value.
    /// </summary>
    private void AdjustPercentToOwned(float increment)
    {
        percentToOwned += increment * Time.deltaTime;
        meterFill.AdjustFillMeter(percentToOwned);
    }

    /// <summary>
    /// Null releases the home, with progress 0 and a white tint. A player takes it, with progress
    /// 1, owner marked present and the player's tint. Either way the capturer role is cleared.
    /// </summary>
    private void ChangeOwnership(PlayerController player)
    {
        IsOwned = player != null;
        isOwnerOnProperty = player != null;
        percentToOwned = player != null ? 1 : 0;
        isCapturingPlayerOnProperty = false;
        attemptingToCapturePlayer = null;

        OwningPlayer = player;
        // Reading material gives this renderer its own copy, so tinting one home doesn't recolour
        // others that share the material.
        GetComponent<MeshRenderer>().material.color = player != null ? player.PlayerColor : Color.white;

        if (player != null)
        {
            ///a player captured this home, need to check if other homes are captured by the same player. If so, win 
            Singleton<GameManager>.Instance.AreAllHomesOwnedByOnePlayer(player); 
        }
    }

    private void ChangeAttemptingToCapturePlayer(PlayerController player)
    {
        attemptingToCapturePlayer = player;

        // The meter only follows the capturer's colour while the home has no owner, so a
        // challenger doesn't recolour an owned home's meter.
        if (OwningPlayer == null)
        {
            Color color = player != null ? player.PlayerColor : Color.white;
            meterFill.ChangeMeterColorOnOwnership(color);
        }
    }
}
