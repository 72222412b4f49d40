using UnityEngine;
using UnityEngine.UI;

public class PlayerController : BaseUnit
{
    public ControlInputs controlInputs;
    public int PlayerId { get; private set; }
    public Color PlayerColor { get; private set; }
    public HealthBar healthBarPrefab;
    public BobAnimateController bobController;
    private int score = 0;

    public void InitPlayer(int playerIndex, Color color)
    {
        // Asigna un índice y color a cada jugador al inicializarlo.
        PlayerId = playerIndex;
        PlayerColor = color;

        GetComponent<Renderer>().material.color = color;

        // Instancia una barra de vidas asociada a cada jugador, colocada en el espacio.
        healthBar = Instantiate(healthBarPrefab, transform.position, healthBarPrefab.transform.rotation);
        healthBar.SetPlayer(this, color);

        // Consigue el script BobAnimateController para la animación del jugador.
        bobController = GetComponentInChildren<BobAnimateController>();

    }

    void Start()
    {
        // Controls read PlayerId, so InitPlayer must run before Start.
        SetPlayerControls();
    }

    void SetPlayerControls()
    {
        controlInputs = GetComponent<ControlInputs>();
        controlInputs.InitControls(PlayerId);
    }

    private void Update()
    {
        if (!IsDead)
        {
            //Movimiento de jugador
            if (controlInputs.IsReady && !dashAbility.IsDashing)
            {
                Move(controlInputs.InputVector.x, controlInputs.InputVector.y);
            }

            //Ataque del jugador
            if (controlInputs.RightTriggerPressed)
            {
                // An attack needs the trigger plus the right stick pushed past 0.8 on either axis,
                // so a resting stick cannot fire.
                if (Mathf.Abs(controlInputs.RightJoystickInputVector.y) > 0.8f || Mathf.Abs(controlInputs.RightJoystickInputVector.x) > 0.8f)
                    attackAbility.ActivateAttack();
            }

            //Dash del jugador
            if (controlInputs.LeftTriggerPressed)
            {
                // A dash needs a movement direction; with a neutral stick the trigger does
                // nothing.
                if (controlInputs.InputVector != Vector2.zero)
                    dashAbility.ActivateDash();
            }

            CheckFall();
        }
    }

    //Método que comprueba si el player se ha salido del escenario (y por lo tanto ha muerto)
    void CheckFall()
    {
        // Falling below -10 counts as a death and costs a life.
        if (transform.position.y < -10f)
        {
            OnDeath();
        }
    }
}
