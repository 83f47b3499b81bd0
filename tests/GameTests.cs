/*
 * Runs the game's scripts on Host's scene, one scenario per test: each test places objects, steps
 * frames and asserts on state, positions, animator parameters and sounds. MakePlayer and MakeEnemy
 * build the example's objects with shorter attack windows and clip names that keep their
 * underscores. The expected numbers follow from the fixed 0.02 s frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene, time and input are static: one test at a time, each on a new scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts on an empty scene;
    /// GameManager.instance is static and survives Reset, so it is cleared here as well.
    /// </summary>
    public GameTests()
    {
        Host.Reset();
        GameManager.instance = null;
    }

    static Player MakePlayer()
    {
        var gameObject = Host.Place("Player", 0, 0, 0.5f, tag: "Player");
        gameObject.AddComponent<Animator>();
        gameObject.AddComponent<AudioSource>();
        var efxs = gameObject.AddComponent<PlayerEfxs>();
        foreach (var clip in "_attackAudio _HitAudio _DeadAudio _torchRecharg".Split())
            Host.SetField(efxs, clip, new AudioClip { name = clip });
        var player = gameObject.AddComponent<Player>();
        // The weapon trigger sits 0.5 to the right of the player with radius 0.5, so it reaches an
        // enemy whose center is less than 1.5 to the right of the player.
        var weapon = Host.Place("Weapon", 0.5f, 0, 0.5f, true, gameObject.transform).AddComponent<WeaponAttack>();
        weapon.playerScript = player;
        weapon.duration = new WeaponAttack.Duration { initialFrame = 1, endFrame = 4, endLagFrame = 8 };
        weapon.stats = new WeaponAttack.Stats { damage = 3 };
        return player;
    }

    static Enemy MakeEnemy(Player player, float x)
    {
        var gameObject = Host.Place("Enemy", x, 0, 0.5f, tag: "Enemy");
        gameObject.AddComponent<Animator>();
        gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<SpriteRenderer>();
        var enemy = gameObject.AddComponent<Enemy>();
        Host.SetField(enemy, "_player", player.gameObject);
        enemy.awareness = new Enemy.Awareness { whenWalking = 3, whenRunning = 5, giveUp = 8 };
        enemy.attackRadius = 1.5f;
        var attack = Host.Place("Attack", x, 0, 1, true, gameObject.transform).AddComponent<EnemyAttack>();
        attack.duration = new EnemyAttack.Duration { initialFrame = 2, endFrame = 5, endLagFrame = 10 };
        attack.damage = 7;
        return enemy;
    }

    [Fact]
    public void GameManagerKeepsOneAndQuitsOnEscape()
    {
        var first = new GameObject("First").AddComponent<GameManager>();
        var second = new GameObject("Second").AddComponent<GameManager>();
        // One frame is expected to keep the first manager as instance and destroy the second's
        // object, which then converts to false.
        Host.Step();
        Assert.True(GameManager.instance == first && first.gameObject && !second.gameObject && !Host.quit);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.quit);
    }

    [Fact]
    public void CarFollowsTheAxisButItsHudStaysStillOnLimits()
    {
        var hud = Host.Place("Hud", 0, 0).AddComponent<LoreHudCarro>();
        var hudAnimator = Host.Place("Art", 0, 0, parent: hud.transform).AddComponent<Animator>();
        var car = Host.Place("Car", 0, 0, 0.5f);
        var body = car.AddComponent<Rigidbody2D>();
        Host.SetField(car.AddComponent<Carro>(), "_hudCarro", hud);
        var limits = Host.Place("Limits", 5, 0, 0.5f, tag: "Limits");
        Input.SetAxis("Horizontal", 1);
        Host.Step();
        // A horizontal axis of 1 is expected to give a velocity of 4, which is 0.08 a frame.
        Assert.True(body.velocity.x == 4 && hudAnimator.GetFloat("move") == 1);
        // Moving Limits onto the car makes the next Physics pass report an Enter; moving it to 9
        // afterwards gives an Exit.
        limits.transform.position = car.transform.position;
        Host.Step();
        Assert.Equal(0, hudAnimator.GetFloat("move"));
        limits.transform.position = new Vector3(9, 0, 0);
        Host.Step();
        Assert.Equal(1, hudAnimator.GetFloat("move"));
    }

    [Fact]
    public void EnemyNoticesARunningPlayerFartherChasesAndGivesUp()
    {
        var player = MakePlayer();
        var enemy = MakeEnemy(player, 4);
        // At 4 away, the enemy is beyond whenWalking 3 but within whenRunning 5, so only running
        // makes it notice the player.
        Host.Step(2);
        Assert.Equal(EnemyState.Normal, enemy.State);
        player.Inputs.Player.Run.Hold(1f);
        Host.Step(2);
        Assert.Equal(EnemyState.Aware, enemy.State);
        Assert.Equal(4 - 3 * Time.deltaTime, enemy.transform.position.x, 4);
        Assert.True(enemy.GetComponent<SpriteRenderer>().flipX && enemy.Anim.GetFloat("moveHorizontal") == -1);
        Assert.Equal(270, enemy.transform.GetChild(0).rotation.eulerAngles.z, 3);

        // At 20 away, the player is beyond giveUp 8; after the frame in which the enemy gives up,
        // the enemy no longer moves.
        player.transform.position = new Vector3(-20, 0, 0);
        Host.Step();
        var givenUpAt = enemy.transform.position;
        Host.Step();
        Assert.True(enemy.State == EnemyState.Normal && enemy.Anim.GetFloat("speed") == 0);
        Assert.Equal(givenUpAt, enemy.transform.position);
    }

    [Fact]
    public void EnemyIsHurtOnceWithItsSoundThenDiesStillAndLeaves()
    {
        var enemy = MakeEnemy(MakePlayer(), 2.5f);
        Host.Step();
        // The second hit lands while the enemy is Hurt and is ignored, so hp ends 4 lower, at 6.
        enemy.takeDamage(4);
        enemy.takeDamage(4);
        Host.Step();
        Assert.True(enemy.hp == 6 && enemy.Anim.GetBool("Hurt") && enemy.GetComponent<AudioSource>().isPlaying);
        // Together with the step above, hurtDuration frames have passed since the hit, so the
        // enemy is back to Aware.
        Host.Step(enemy.hurtDuration - 1);
        Assert.Equal(EnemyState.Aware, enemy.State);
        Host.Step(17);
        Assert.Equal(EnemyState.Attack, enemy.State);
        enemy.takeDamage(6);
        var killedAt = enemy.transform.position;
        // A dead enemy keeps still, and its object lasts 49 more frames; the 50th frame removes
        // it, after which it converts to false.
        Host.Step(49);
        Assert.True(enemy.State == EnemyState.Dead && enemy.Anim.GetBool("Dead") && enemy.gameObject);
        Assert.Equal(killedAt, enemy.transform.position);
        Host.Step();
        Assert.False(enemy.gameObject);
    }

    [Fact]
    public void EnemyAttackHitsThePlayerInItsWindowThenTheEnemyIsAware()
    {
        var player = MakePlayer();
        var enemy = MakeEnemy(player, 1.4f);
        // At 1.4, the player is within attackRadius 1.5, so the enemy attacks within two frames;
        // the hit then takes 7 off 100 and pushes the player 0.5 to the left.
        Host.Step(2);
        Assert.True(enemy.State == EnemyState.Attack && enemy.Anim.GetBool("Attack"));
        Host.Step();
        Assert.Equal(93, player.hp);
        Assert.Equal(-0.5f, player.transform.position.x, 4);
        Host.Step(8);
        Assert.Equal(EnemyState.Aware, enemy.State);
    }

    [Fact]
    public void AttacksReportAFrameSetThatDoesNotFit()
    {
        // Debug.LogError writes lines that start with Error:, so three pieces mean exactly two
        // errors: the weapon's endFrame 1 is not past initialFrame 1, and the enemy's endLagFrame
        // 0 falls before endFrame 5.
        var log = new StringWriter();
        Console.SetOut(log);
        var player = MakePlayer();
        player.GetComponentInChildren<WeaponAttack>().duration.endFrame = 1;
        MakeEnemy(player, 9).GetComponentInChildren<EnemyAttack>().duration.endLagFrame = 0;
        Host.Step();
        Assert.Equal(3, log.ToString().Split("Error:").Length);
    }

    [Fact]
    public void TouchingTheEnemyCostsThePlayerContactDamage()
    {
        var player = MakePlayer();
        // At 0.8 apart, the two bodies of radius 0.5 overlap as non-trigger colliders, so one
        // frame costs 12: 100 - 12 = 88.
        MakeEnemy(player, 0.8f).contactDamage = 12;
        Host.Step();
        Assert.Equal(88, player.hp);
    }

    [Fact]
    public void PlayerAttackLocksInputHitsTheEnemyAndGivesInputBack()
    {
        var player = MakePlayer();
        var enemy = MakeEnemy(player, 1.2f);
        // With speed and attackRadius at 0, the enemy stays where the weapon reaches it and never
        // attacks.
        enemy.speed = enemy.attackRadius = 0;
        Host.Step();
        var actions = player.Inputs.Player;
        // The press counts in the next frame; the weapon's damage of 3 then takes the enemy from
        // 10 to 7.
        actions.Attack.Press();
        Host.Step(2);
        Assert.True(player.State == PlayerState.Attack && player.Anim.GetBool("Basic Attack") && !actions.Attack.enabled);
        Assert.Equal("_attackAudio", player.GetComponent<AudioSource>().clip.name);
        Host.Step(4);
        Assert.True(enemy.hp == 7 && !actions.Movement.enabled);
        Host.Step(4);
        Assert.True(actions.Movement.enabled && actions.Attack.enabled && !player.Anim.GetBool("Basic Attack"));
        Assert.Equal(PlayerState.Normal, player.State);
    }

    [Fact]
    public void PlayerWalksRunsIsHurtPushedAndDiesWithItsSounds()
    {
        var player = MakePlayer();
        Host.Step();
        var actions = player.Inputs.Player;
        var sound = player.GetComponent<AudioSource>();
        player.gameObject.SendMessage("PlayTorchRechargAudio");
        Assert.Equal("_torchRecharg", sound.clip.name);
        actions.Movement.Hold(new Vector2(1, 0));
        // Walking covers 10 frames × 3 × 0.02 = 0.6; running then adds 10 × 6 × 0.02 = 1.2, for
        // 1.8 in all.
        Host.Step(10);
        Assert.Equal(0.6f, player.transform.position.x, 4);
        actions.Run.Hold(1f);
        Host.Step(10);
        Assert.Equal(1.8f, player.transform.position.x, 4);
        Assert.Equal(PlayerState.Run, player.State);

        // Only the first hit counts: hp drops to 100 - 40 = 60, and knockback 0.5 along (0, 1, 0)
        // puts y at 0.5.
        player.takeDamage(40, new Vector3(0, 1, 0));
        player.takeDamage(40, new Vector3(0, 1, 0));
        Assert.True(player.hp == 60 && player.transform.position.y == 0.5f);
        Assert.True(player.State == PlayerState.Hurt && player.Anim.GetBool("Hurt") && sound.clip.name == "_HitAudio");
        // hurtDuration frames reach the coroutine's 0.6 s wait, so Hurt is cleared.
        Host.Step(player.hurtDuration);
        Assert.False(player.State == PlayerState.Hurt || player.Anim.GetBool("Hurt"));

        // 60 - 70 falls below 0, so hp is set to 0 and every input is disabled.
        player.takeDamage(70, new Vector3(0, 1, 0));
        Assert.True(player.State == PlayerState.Dead && player.Anim.GetBool("Dead") && sound.clip.name == "_DeadAudio");
        Assert.True(player.hp == 0 && !actions.Movement.enabled);
    }

    [Fact]
    public void HandsCreepToTheOriginUntilStopMove()
    {
        var hands = Host.Place("Hands", 5, 0);
        var sound = hands.AddComponent<AudioSource>();
        sound.Play();
        Host.SetField(hands.AddComponent<HandsBoss>(), "_audioS", sound);
        // 50 frames make one second; in that time the hands are expected to move 1.2 closer to the
        // origin.
        Host.Step(50);
        Assert.Equal(3.8f, hands.transform.position.x, 4);
        hands.SendMessage("StopMove");
        Host.Step(10);
        Assert.Equal(3.8f, hands.transform.position.x, 4);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void BushDrawsOverThePlayerOnlyInsideItsTrigger()
    {
        var bush = Host.Place("Bush", 0, 0, 1, true);
        var sprite = bush.AddComponent<SpriteRenderer>();
        var order = bush.AddComponent<OrderInLayer>();
        Host.SetField(order, "_defaultOrder", 1);
        Host.SetField(order, "_OverColliderOrder", 5);
        // This player has only a tag and a collider, no scripts; starting 5 away, beyond the
        // summed radii of 1.5, it leaves the bush at order 1, while at 0.5 it is inside and the
        // bush draws at 5.
        var player = Host.Place("Player", 5, 0, 0.5f, tag: "Player");
        Host.Step();
        Assert.Equal(1, sprite.sortingOrder);
        player.transform.position = new Vector3(0.5f, 0, 0);
        Host.Step();
        Assert.Equal(5, sprite.sortingOrder);
        player.transform.position = new Vector3(5, 0, 0);
        Host.Step();
        Assert.Equal(1, sprite.sortingOrder);
    }
}
