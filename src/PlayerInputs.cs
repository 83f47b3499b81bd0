using UnityEngine.InputSystem;

// The player's input actions, as Unity's Input System generates them from the game's input actions asset
public class PlayerInputs
{
    /// <summary>
    /// One set of actions for the object's lifetime; disabling an action does not replace it.
    /// </summary>
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        Player.Enable();
    }

    public void Disable()
    {
        Player.Disable();
    }

    public class PlayerActions
    {
        public InputAction Movement { get; } = new InputAction();
        public InputAction Run { get; } = new InputAction();
        public InputAction Attack { get; } = new InputAction();

        /// <summary>
        /// Enables all three together, which undoes any single action disabled on its own.
        /// </summary>
        public void Enable()
        {
            Movement.Enable();
            Run.Enable();
            Attack.Enable();
        }

        public void Disable()
        {
            Movement.Disable();
            Run.Disable();
            Attack.Disable();
        }
    }
}
