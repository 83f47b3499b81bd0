using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    // counter that goes from the start until the
    // last end lag frame, where it's necessary to
    // wait for the enemy to attack again
    private int _attackCounter = -1;


    private Vector2 _direction;

    public Vector2 Direction
    {
        get { return _direction; }
        set { _direction = value; }
    }

    // duration of the attack
    public Duration duration;

    //dano
    public float damage;

    // hitboxes of the attack
    private Collider2D[] hitboxes;

    // the parent, where all the attack informations (hp, etc) are stored
    private Enemy _enemy;

    // Starts the enemy's attack
    public void startAttacking()
    {
        // Restarts from 0 even if an attack is already running.
        _attackCounter = 0;
    }

    // Changes whether the hitbox is active or not
    void changeHitboxStatus(bool enable)
    {
        foreach (Collider2D i in hitboxes)
        {
            i.enabled = enable;
        }
    }

    void Awake()
    {
        // Requires 0 < initialFrame < endFrame < endLagFrame. It only logs and carries on.
        if (!(duration.initialFrame < duration.endFrame
                && duration.initialFrame < duration.endLagFrame
                && duration.endFrame < duration.endLagFrame
                && duration.initialFrame != 0
                && duration.endFrame != 0)
                || duration.endLagFrame == 0)
        {
            Debug.LogError("Some frame value defined in " +
                    "the attack configuration is incompatible " +
                    "with the other ones", this);
        }
        // Must be a child of an Enemy.
        _enemy = transform.parent.gameObject.GetComponent<Enemy>();
        hitboxes = GetComponents<Collider2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        changeHitboxStatus(false);
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        _direction = _enemy.Direction;
        if (_attackCounter >= 0)
        {
            // For example, with 5, 10 and 20, hitboxes are on for counts 5 to 9 and off for 10 to
            // 19. Count 20 is the last step, and the counter then resets.
            if (_attackCounter >= duration.initialFrame &&
                    _attackCounter < duration.endFrame)
            {
                changeHitboxStatus(true);
            }
            else if (_attackCounter >= duration.endFrame &&
                    _attackCounter < duration.endLagFrame)
            {
                changeHitboxStatus(false);
            }

            _attackCounter++;
            if (_attackCounter - 1 >= duration.endLagFrame)
            {
                _attackCounter = -1;
                // A dead enemy keeps Dead, so its removal is not interrupted.
                if (_enemy.State != EnemyState.Dead)
                    _enemy.State = EnemyState.Aware;
            }
            if (_attackCounter - 1 > duration.endLagFrame)
            {
                Debug.LogWarning("Something weird is happen");
            }
        }
    }

    // Class that keeps the attack's duration (only animation)
    [System.Serializable]
    public class Duration
    {
        public int initialFrame, endFrame, endLagFrame;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Same layer-0 filter as contact damage.
        if (collision.gameObject.tag == "Player" && collision.gameObject.layer == 0)
        {
            collision.gameObject.GetComponent<Player>().takeDamage(damage, Direction);
        }


    }


}
