/*
 * Runs an enemy that chases, attacks and takes damage from a player set in the inspector. Each
 * physics step it aims a normalized direction at the player, turns the attack child toward it,
 * picks a state from distance thresholds and moves only while Aware. Update mirrors that state
 * into animator booleans. Reaching attack range starts the EnemyAttack on the first child, which
 * later sets the state back to Aware. Damage puts it in a timed Hurt state, or in Dead, where it
 * is destroyed after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    // The player
    [SerializeField]
    private GameObject _player;

    // Reference to the player's controller
    private Player _playerController;

    // Enemy attack
    private EnemyAttack _attackScr;

    // true if you are currently debugging
    public bool debug;

    /// <summary>
    /// hp falls by each takeDamage amount and is clamped to 0 on death. speed is in world units per
    /// second because move scales it by Time.deltaTime.
    /// </summary>
    public float hp = 10, speed = 3, contactDamage = 10, yOffset = 0;

    // How many frames this enemy stays hurt after taking damage
    public int hurtDuration = 30;

    // Awareness (how far from the player must be to start making something)
    public Awareness awareness;

    // radius where the attack occur
    public float attackRadius;

    private Animator _anim;

    [SerializeField]
    private EnemyState _state;


    //Direção que o inimigo está olhando
    private Vector3 _direction;

    [SerializeField]
    private AudioClip _HitAudio;

    private AudioSource _audioSource;

    public Animator Anim
    {
        get { return _anim; }
        set { _anim = value; }
    }

    public EnemyState State
    {
        get { return _state; }
        set { _state = value; }
    }


    public Vector3 Direction
    {
        get { return _direction; }
        set { _direction = value; }
    }

    public void takeDamage(float amount)
    {
        // Hits are ignored while Hurt, which gives a short invulnerability, and while Dead, so the
        // death coroutine starts only once.
        if (_state == EnemyState.Hurt || _state == EnemyState.Dead) return;

        hp = hp - amount;
        _audioSource.clip = _HitAudio;
        _audioSource.Play();

        if (hp <= 0)
        {
            hp = 0;
            enemyDead();
            return;
        }
        _state = EnemyState.Hurt;
        StartCoroutine(canTakeDamageAgain());
    }

    IEnumerator canTakeDamageAgain()
    {
        // The frame count is turned into seconds with the current delta time. For example, 30
        // frames at a 0.02 s step wait 0.6 s.
        yield return new WaitForSeconds(hurtDuration * Time.deltaTime);
        if (_state == EnemyState.Hurt)
        {
            _state = EnemyState.Aware;
        }
        StopCoroutine(canTakeDamageAgain());
    }

    void enemyDead()
    {
        _state = EnemyState.Dead;
        StartCoroutine(deadAnimation());
    }

    IEnumerator deadAnimation()
    {
        Anim.SetBool("Dead", true);
        // Gives the Dead animation one second before the object is destroyed.
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
        StopCoroutine(deadAnimation());
    }
    // Changes the animator values that make the enemy animation
    void changeAnimatorValues()
    {
        switch (_state)
        {
            case EnemyState.Attack:
                Anim.SetBool("Attack", true);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                break;
            case EnemyState.Dead:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", true);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                break;
            case EnemyState.Hurt:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", true);
                Anim.SetBool("Free", false);
                break;
            // Normal and Aware share the Free animation. Only the speed float, set by move and
            // zeroed on giving up, tells them apart.
            case EnemyState.Normal:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                break;
            case EnemyState.Aware:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                break;
        }
    }

    // move the enemy position
    void move()
    {
        transform.position += _direction * speed * Time.deltaTime;
        Anim.SetFloat("speed", speed);
    }

    // Rotate the enemy direction so it can face the player
    void rotateAttack(Vector2 movement)
    {
        var entityAttack = transform.GetChild(0).gameObject;
        GetComponent<SpriteRenderer>().flipX = false;
        // Flips only for a mostly leftward direction: (-0.8, 0.6) flips, while (-0.6, -0.8) does
        // not because x is above -0.7.
        if (movement.x < -0.7f && movement.y > -0.7f && movement.y < 0.7f)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }

        // The child is turned 90 degrees past the direction angle. A direction of (1, 0) gives an
        // angle of 0 and a rotation of 90.
        float angle = Mathf.Atan2(movement.y, movement.x) * Mathf.Rad2Deg;
        entityAttack.transform.SetPositionAndRotation(entityAttack.transform.position,
                Quaternion.Euler(0f, 0f, angle + 90f));
        // A zero vector leaves the last facing values in the animator.
        if (movement.x != 0 || movement.y != 0)
        {
            Anim.SetFloat("moveHorizontal", movement.x);
            Anim.SetFloat("moveVertical", movement.y);
        }

    }

    // Set the enemy state
    void setState()
    {
        if (_state != EnemyState.Hurt && _state != EnemyState.Dead)
        {
            float distance = Vector2.Distance(transform.position, _player.transform.position);
            // Example: with whenWalking 3 and whenRunning 6, a running player at distance 5 makes
            // the enemy Aware. At 0.8 with attackRadius 1 it attacks. Skipping this while in
            // Attack keeps the attack from restarting every step.
            if (((_playerController.State == PlayerState.Run &&
                        distance <= awareness.whenRunning) ||
                        distance <= awareness.whenWalking) && _state != EnemyState.Attack)
            {
                _state = EnemyState.Aware;
                if (distance <= attackRadius)
                {
                    _state = EnemyState.Attack;
                    _attackScr.startAttacking();
                }
            }

            // Giving up uses its own distance, so an Aware enemy keeps chasing past the notice
            // ranges until beyond giveUp. This also overrides Attack.
            if (distance > awareness.giveUp)
            {
                _state = EnemyState.Normal;
                _anim.SetFloat("speed", 0);
            }
        }
    }

    void Awake()
    {
        // Needs _player assigned in the inspector and an EnemyAttack on the first child.
        _playerController = _player.GetComponent<Player>();
        _attackScr = transform.GetChild(0).
                GetComponent<EnemyAttack>();
    }

    // Start is called before the first frame update
    void Start()
    {
        _anim = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        changeAnimatorValues();

    }

    void FixedUpdate()
    {
        // Recomputed every physics step; EnemyAttack copies it as its Direction.
        _direction = (_player.transform.position
                - transform.position).normalized;
        if (_state != EnemyState.Attack)
        {
            rotateAttack(_direction);
        }
        setState();
        if (_state == EnemyState.Aware)
        {
            move();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only Player-tagged objects on the Default layer take contact damage, along with the
        // direction toward them.
        if (collision.gameObject.tag == "Player" && collision.gameObject.layer == 0)
        {
            collision.gameObject.GetComponent<Player>().takeDamage(contactDamage, Direction);
        }
    }

    // Distances at which the enemy notices the player or gives up
    [System.Serializable]
    public class Awareness
    {
        public float whenWalking, whenRunning, giveUp;
    }
}
