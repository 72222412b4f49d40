/*
 * Base behaviour for a unit that moves by Rigidbody velocity, takes damage and respawns while
 * lives remain. Awake caches components and fills currentHp; OnHit subtracts damage, updates the
 * health bar and calls OnDeath at zero or below. OnDeath hides the unit and its bar, spends a
 * life, then schedules Spawn in five seconds or destroys the object. healthBar is not assigned
 * here, so a subclass must set it before these run.
 */
using UnityEngine;

public abstract class BaseUnit : MonoBehaviour, ITarget
{
    [SerializeField] private float speed = 3.5f;
    [SerializeField] public int hp = 3;
    [SerializeField] protected int damage = 1;
    public int currentHp;

    public Rigidbody rigidBody;
    protected HealthBar healthBar;
    public bool IsDead { get; private set; }
    public int life = 3;

    protected Dash dashAbility;
    protected Attack attackAbility;

    private void Awake()
    {
        currentHp = hp;
        rigidBody = GetComponent<Rigidbody>();
        dashAbility = GetComponent<Dash>();
        attackAbility = GetComponent<Attack>();
    }

    //Método que gestiona la velocidad de movimiento de la nave
    public void Move(float x, float y)
    {
        if (!IsDead)
        {
            // Keeps the current vertical velocity so gravity still acts; y drives world Z.
            rigidBody.velocity = new Vector3(x * speed, rigidBody.velocity.y, y * speed);
        }
    }

    public void OnHit(int damage)
    {
        currentHp -= damage;
        healthBar.AdjustHealthBar(currentHp, hp);

        if (currentHp <= 0)
        {
            OnDeath();
        }
    }

    public void OnDeath()
    {
        //Se desactiva el jugador y la barra de vidas
        ToggleVisible(false);
        life--;
        IsDead = true;

        // With life starting at 3, two deaths respawn and the third destroys.
        if (life > 0)
        {
            Invoke("Spawn", 5);

        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Spawn()
    {
        //Se activa el jugador y sus barras de energía asociadas
        ToggleVisible(true);
        transform.position = new Vector3(0, 10, 0);
        currentHp = hp;
        healthBar.AdjustHealthBar(currentHp, hp);
        IsDead = false;
    }

    public Transform GetTargetPosition()
    {
        return transform;
    }

    public void ToggleVisible(bool isAlive)
    {
        gameObject.SetActive(isAlive);
        healthBar.gameObject.SetActive(isAlive);
    }
}
