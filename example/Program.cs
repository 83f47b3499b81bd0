// The start: builds the game's scene and runs its frames on lines typed on standard input.
using System;
using UnityEngine;

// Reads a position by object name; Host.Find gives null for a name that is no longer in the scene.
Vector2 At(string name) => Host.Find(name).transform.position;

Host.Place("GameManager", 0, 0).AddComponent<GameManager>();

var player = Host.Place("Player", 0, 0, 0.5f, tag: "Player").AddComponent<Player>();
var efxs = player.gameObject.AddComponent<PlayerEfxs>();
foreach (var clip in "_attackAudio _HitAudio _DeadAudio _torchRecharg".Split())
    Host.SetField(efxs, clip, new AudioClip { name = clip.TrimStart('_') });
// The order of these AddComponent calls does not matter, because no script's Awake or Start runs
// until the first Host.Step.
player.gameObject.AddComponent<Animator>();
player.gameObject.AddComponent<AudioSource>();
var weapon = Host.Place("Weapon", 0.6f, 0, 0.6f, true, player.transform).AddComponent<WeaponAttack>();
weapon.playerScript = player;
weapon.duration = new WeaponAttack.Duration { initialFrame = 3, endFrame = 8, endLagFrame = 15 };
weapon.stats = new WeaponAttack.Stats { damage = 4 };
var weaponAsset = ScriptableObject.CreateInstance<WeaponsScriptableObjects>();
weaponAsset.WeaponName = "Iron sword";
weaponAsset.AttackBase = 4;

var enemy = Host.Place("Enemy", 5, 0, 0.5f, tag: "Enemy").AddComponent<Enemy>();
Host.SetField(enemy, "_player", player.gameObject);
Host.SetField(enemy, "_HitAudio", new AudioClip { name = "enemy hit" });
// By the tests, the enemy notices a player within whenWalking, or within whenRunning while the
// player runs, and gives up beyond giveUp; here the two start 5 apart, beyond even 4.5.
enemy.awareness = new Enemy.Awareness { whenWalking = 3, whenRunning = 4.5f, giveUp = 7 };
enemy.attackRadius = 1;
enemy.gameObject.AddComponent<Animator>();
enemy.gameObject.AddComponent<AudioSource>();
enemy.gameObject.AddComponent<SpriteRenderer>();
var enemyAttack = Host.Place("Attack", 5, 0, 0.8f, true, enemy.transform).AddComponent<EnemyAttack>();
enemyAttack.duration = new EnemyAttack.Duration { initialFrame = 10, endFrame = 15, endLagFrame = 40 };
enemyAttack.damage = 10;

var hud = Host.Place("Hud", 0, 10).AddComponent<LoreHudCarro>();
var hudAnimator = Host.Place("HudArt", 0, 10, parent: hud.transform).AddComponent<Animator>();
var car = Host.Place("Car", -20, -10, 0.5f);
Host.SetField(car.AddComponent<Carro>(), "_hudCarro", hud);
car.AddComponent<Rigidbody2D>();
Host.Place("Limits", -17, -10, 0.5f, tag: "Limits");

var hands = Host.Place("Hands", 8, 6);
var handsSound = hands.AddComponent<AudioSource>();
handsSound.clip = new AudioClip { name = "hands creeping" };
handsSound.Play();
Host.SetField(hands.AddComponent<HandsBoss>(), "_audioS", handsSound);

// The bush trigger and the player start 2 apart, beyond their summed radii of 1.5; walking down
// for 9 frames at 0.06 a frame (0.54) brings the player inside.
var bush = Host.Place("Bush", 0, -2, 1, true);
var bushSprite = bush.AddComponent<SpriteRenderer>();
var order = bush.AddComponent<OrderInLayer>();
Host.SetField(order, "_defaultOrder", 1);
Host.SetField(order, "_OverColliderOrder", 3);

Console.WriteLine($"The player's weapon: {weaponAsset.WeaponName}, attack {weaponAsset.AttackBase}");
// This first frame runs every Awake, and Player.Awake is what creates player.Inputs, which the
// loop uses straight away.
Host.Step();
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    int frames = 1;
    var movement = new Vector2();
    // Run is released on every line, so run must be typed again on each line that should run.
    player.Inputs.Player.Run.Hold(null);
    foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        var message = word.Split('.');
        // A number sets how many frames the line runs, and the last one wins; zero or a negative
        // number runs no frames.
        if (int.TryParse(word, out var count)) frames = count;
        else if (word == "left") movement.x--;
        else if (word == "right") movement.x++;
        else if (word == "up") movement.y++;
        else if (word == "down") movement.y--;
        else if (word == "run") player.Inputs.Player.Run.Hold(1f);
        else if (word == "attack") player.Inputs.Player.Attack.Press();
        else if (word == "esc") Input.PressKey(KeyCode.Escape);
        else if (message.Length == 2 && Host.Find(message[0]) is { } target) target.SendMessage(message[1]);
        else Console.WriteLine($"Unknown, skipped: {word}");
    }
    // Movement is held until the next line replaces it and is not normalized, so up right gives
    // (1, 1), about 1.41 times the speed of one direction.
    player.Inputs.Player.Movement.Hold(movement);
    Input.SetAxis("Horizontal", movement.x);
    Host.Step(frames);
    // A destroyed enemy converts to false, so its position, which can no longer be found by name,
    // is never asked for.
    Console.WriteLine($"frame {Time.frameCount}: player {At("Player")} {player.State} hp {player.hp} | enemy "
        + (enemy ? $"{At("Enemy")} {enemy.State} hp {enemy.hp}" : "gone") + $" | car {At("Car")} move "
        + $"{hudAnimator.GetFloat("move")} | hands {At("Hands")} | bush order {bushSprite.sortingOrder}");
}
Console.WriteLine(Host.quit ? "Application.Quit: the game ends" : "End of input: the game ends");
