// A stand-in for the Unity engine (not Unity): an Input System action.
namespace UnityEngine.InputSystem;

public class InputAction
{
    private object _value;
    private int _pressedAt = -1;

    public bool enabled { get; private set; }

    // A disabled action reads nothing
    public bool triggered => enabled && _pressedAt == Time.frameCount;
    public void Enable() => enabled = true;
    public void Disable() => enabled = false;
    public T ReadValue<T>() where T : struct => enabled && _value is T value ? value : default;
    public bool IsPressed() => enabled && _value != null;

    // Host side: the value held from now on (null: released), and a press in the next frame
    public void Hold(object value) => _value = value;
    public void Press() => _pressedAt = Time.frameCount + 1;
}
