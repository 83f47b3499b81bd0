/// <summary>
/// Holds the states for the enemy and player state machines; WeaponAttack switches the player
/// between Attack and Normal.
/// </summary>
public enum EnemyState
{
    Normal, Aware, Hurt, Attack, Dead
}

public enum PlayerState
{
    Normal,
    CutScene,
    LightUp,
    Hurt,
    Dead,
    Attack,
    Tired,
    Run,
    ChildIdle,
    ChildLightUp,
    ChildWalk
}
