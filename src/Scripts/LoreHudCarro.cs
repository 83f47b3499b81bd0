using UnityEngine;

public class LoreHudCarro : MonoBehaviour
{
    private Animator _anim;

    // Start is called before the first frame update
    void Start()
    {
        // Found on this object or its children.
        _anim = GetComponentInChildren<Animator>(); 
    }

    public void AnimationMove(float _move) {
        // Carro sends -1, 0 or 1.
        _anim.SetFloat("move",_move);
    }
}
