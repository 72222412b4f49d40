/*
 * Reads one player's movement stick, right stick and two triggers each frame through Unity's
 * legacy Input axes, and exposes them as properties that other components poll. InitControls must
 * run first, because Update reads nothing until IsReady is set. When any joystick is connected,
 * InitControls appends the one-based player number to every axis name so each pad reads its own
 * axes. Trigger values become booleans with hysteresis.
 */
using UnityEngine;

public class ControlInputs : MonoBehaviour
{
    public bool IsReady { get; private set; }

    public Vector2 InputVector { get; private set; }
    public Vector2 RightJoystickInputVector { get; private set; }

    public bool RightTriggerPressed { get; set; }
    public bool LeftTriggerPressed { get; set; }

    private int playerId;

    string horizontalInput = "Horizontal";
    string verticalInput = "Vertical";

    string rightHorizontalInput = "Joy X";
    string rightVerticalInput = "Joy Y";

    string rightTriggerInput = "RightTrigger";
    string leftTriggerInput = "LeftTrigger";

    public void InitControls(int _playerId)
    {
        // Ids arrive zero-based but axis names are one-based, so id 0 reads "Horizontal1".
        _playerId++;

        playerId = _playerId;

        // With no joystick connected, the unsuffixed axis names are kept.
        if (Input.GetJoystickNames().Length > 0)
        {
            horizontalInput += _playerId.ToString();
            verticalInput += _playerId.ToString();

            rightHorizontalInput += _playerId.ToString();
            rightVerticalInput += _playerId.ToString();

            rightTriggerInput += _playerId.ToString();
            leftTriggerInput += _playerId.ToString();
        }

        IsReady = true;
    }

    private void Update()
    {
        if (IsReady)
        {
            // Movement uses raw, unsmoothed values, while the right stick below uses smoothed
            // GetAxis.
            InputVector = new Vector2(Input.GetAxisRaw(horizontalInput), Input.GetAxisRaw(verticalInput));

            RightJoystickInputVector = new Vector2(Input.GetAxis(rightHorizontalInput), Input.GetAxis(rightVerticalInput));

            CheckTriggers();
        }
    }

    private void CheckTriggers()
    {
        // A trigger counts as pressed above 0.5 and released below 0.35. A value in between keeps
        // the last state, so a trigger resting at 0.4 doesn't flicker.
        if (RightTriggerPressed == false)
        {

            if (Input.GetAxis(rightTriggerInput) > 0.5f)
            {
                RightTriggerPressed = true;
            }
        }
        else if(Input.GetAxis(rightTriggerInput) < 0.35f)
        {
            RightTriggerPressed = false;
        }

        if (LeftTriggerPressed == false)
        {

            if (Input.GetAxis(leftTriggerInput) > 0.5f)
            {
                LeftTriggerPressed = true;
            }
        }
        else if (Input.GetAxis(leftTriggerInput) < 0.35f)
        {
            LeftTriggerPressed = false;
        }
    }
}
