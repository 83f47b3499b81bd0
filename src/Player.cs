/*
 * Moves the player from its input actions, faster while Run is held, and starts the child weapon's
 * attack on an Attack press. Awake creates the inputs, and Start fetches the Animator, PlayerEfxs
 * and WeaponAttack. takeDamage knocks the player back, then either kills it, disabling all input,
 * or makes it Hurt until a coroutine clears that state.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    public float hp = 100, speed = 3, runSpeed = 6, knockback = 0.5f;

    // How many frames the player stays hurt after taking damage
    public int hurtDuration = 30;

    private Animator _anim;

    [SerializeField]
    private PlayerState _state;

    private PlayerInputs _inputs;

    private PlayerEfxs _efxs;

    // The weapon the player holds (its child)
    private WeaponAttack _weapon;

    public Animator Anim
    {
        get { return _anim; }
        set { _anim = value; }
    }

    public PlayerState State
    {
        get { return _state; }
        set { _state = value; }
    }

    public PlayerInputs Inputs
    {
        get { return _inputs; }
    }

    public void takeDamage(float amount, Vector3 direction)
    {
        // Hits while Hurt are ignored, so two 40 hits in a row cost only 40.
        if (_state == PlayerState.Hurt || _state == PlayerState.Dead) return;

        hp = hp - amount;
        transform.position += direction * knockback;

        if (hp <= 0)
        {
            hp = 0;
            _state = PlayerState.Dead;
            Anim.SetBool("Dead", true);
            _efxs.PlayDeadAudio();
            _inputs.Disable();
            return;
        }
        _state = PlayerState.Hurt;
        Anim.SetBool("Hurt", true);
        _efxs.PlayHitAudio();
        StartCoroutine(canTakeDamageAgain());
    }

    IEnumerator canTakeDamageAgain()
    {
        // The wait is in seconds: 30 frames times 0.02 s gives 0.6 s.
        yield return new WaitForSeconds(hurtDuration * Time.deltaTime);
        Anim.SetBool("Hurt", false);
        // Leaves alone any state that another script set in the meantime through State.
        if (_state == PlayerState.Hurt)
        {
            _state = PlayerState.Normal;
        }
    }

    // Turns the moveset input (run, attack) off, or gives all the input back
    public void lockMovesetInput(bool locked)
    {
        if (locked)
        {
            _inputs.Player.Run.Disable();
            _inputs.Player.Attack.Disable();
        }
        else
        {
            // Unlocking enables all three actions, Movement included.
            _inputs.Enable();
        }
    }

    void Awake()
    {
        _inputs = new PlayerInputs();
        _inputs.Enable();
    }

    void Start()
    {
        _anim = GetComponent<Animator>();
        _efxs = GetComponent<PlayerEfxs>();
        _weapon = GetComponentInChildren<WeaponAttack>();
    }

    void Update()
    {
        bool running = _inputs.Player.Run.IsPressed();
        Vector3 movement = _inputs.Player.Movement.ReadValue<Vector2>();
        // Speeds are per second, so walking covers 0.06 a frame and running 0.12.
        transform.position += movement * (running ? runSpeed : speed) * Time.deltaTime;
        // Only Normal and Run switch here; Hurt, Attack and Dead stay as they were set.
        if (_state == PlayerState.Normal || _state == PlayerState.Run)
        {
            _state = running ? PlayerState.Run : PlayerState.Normal;
        }

        if (_inputs.Player.Attack.triggered)
        {
            _weapon.startAttacking();
            _efxs.PlayAtackAudio();
        }
    }
}
