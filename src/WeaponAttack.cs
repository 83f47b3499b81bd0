/*
 * Runs a melee attack timed in physics steps. startAttacking arms the counter; FixedUpdate then
 * puts the player in the Attack state, enables this object's colliders during the active window,
 * blocks movement during end lag, and finally restores the Normal state and input. While the
 * colliders are on, overlapping enemies on the default layer take the weapon's damage.
 */
using UnityEngine;

public class WeaponAttack : MonoBehaviour
{
    public Duration duration;
    public Stats stats;
    public Player playerScript;
    private Collider2D[] hitboxes;
    /// <summary>
    /// A value of -1 means idle; values from 0 up count physics steps since the attack began.
    /// </summary>
    private int attackCounter = -1;

    public void startAttacking()
    {
        attackCounter = 0;
    }

    private void changeHitboxStatus(bool enable)
    {
        foreach (Collider2D hitbox in hitboxes)
        {
            hitbox.enabled = enable;
        }
    }

    private void Awake()
    {
        // The frames must satisfy 0 < initialFrame < endFrame < endLagFrame; a bad setup is only
        // logged, not corrected.
        if (!(duration.initialFrame < duration.endFrame
              && duration.initialFrame < duration.endLagFrame
              && duration.endFrame < duration.endLagFrame
              && duration.initialFrame != 0
              && duration.endFrame != 0)
            || duration.endLagFrame == 0)
        {
            Debug.LogError("Some frame value defined in the attack configuration is incompatible with the other ones", this);
        }

        hitboxes = GetComponents<Collider2D>();
    }

    private void Start()
    {
        changeHitboxStatus(false);
    }

    private void FixedUpdate()
    {
        if (attackCounter < 0)
        {
            return;
        }

        playerScript.State = PlayerState.Attack;

        if (attackCounter == 0)
        {
            playerScript.lockMovesetInput(true);
            playerScript.Anim.SetBool("Basic Attack", true);
        }

        if (attackCounter >= duration.initialFrame && attackCounter < duration.endFrame)
        {
            changeHitboxStatus(true);
        }
        else if (attackCounter >= duration.endFrame && attackCounter < duration.endLagFrame)
        {
            changeHitboxStatus(false);
            playerScript.Inputs.Player.Movement.Disable();
        }

        attackCounter++;

        // For example, with initial 2, end 5 and endLag 8, the hitboxes are on at counts 2 to 4,
        // end lag runs at 5 to 7, and the reset happens after count 8, so the attack takes nine
        // steps in all.
        if (attackCounter > duration.endLagFrame)
        {
            attackCounter = -1;
            playerScript.lockMovesetInput(false);
            playerScript.Anim.SetBool("Basic Attack", false);
            playerScript.State = PlayerState.Normal;
        }

        if (attackCounter > duration.endLagFrame + 1)
        {
            Debug.LogWarning("Something weird is happen");
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // This runs on every physics step while an overlap persists, so damage can repeat for as
        // long as a hitbox touches the enemy.
        if (collision.tag == "Enemy" && collision.gameObject.layer == 0)
        {
            collision.GetComponent<Enemy>().takeDamage(stats.damage);
        }
    }

    [System.Serializable]
    public class Duration
    {
        public int initialFrame;
        public int endFrame;
        public int endLagFrame;
    }

    [System.Serializable]
    public class Stats
    {
        public float damage;
        public float staminaUsage;
    }
}
