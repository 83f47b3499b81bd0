/*
 * Drives a Rigidbody2D car sideways from the raw Horizontal axis each frame, keeping its vertical
 * velocity. It also passes that input to the HUD animation, or 0 while touching a collider tagged
 * Limits; collision enter and exit toggle that flag.
 */
using UnityEngine;

public class Carro : MonoBehaviour
{
    private float _speed = 4;
    private Rigidbody2D _rigd2D;
    private float _move;
    [SerializeField]
    private bool _isCOllidLimit = false;

    [SerializeField]
    private LoreHudCarro _hudCarro;
    
    void Start()
    {
        _rigd2D = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        move();
    }

    public void move()
    {
        _move = Input.GetAxisRaw("Horizontal");
        // While a Limits collider is touched only the animation gets 0; the velocity below still
        // uses the raw input.
        if (!_isCOllidLimit)
            _hudCarro.AnimationMove(_move);
        else
            _hudCarro.AnimationMove(0);


        Vector2 moveDirection = new Vector2(_move * _speed, _rigd2D.velocity.y);
        _rigd2D.velocity = moveDirection;

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Limits"))
        {
            _isCOllidLimit = true;       
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Limits"))
        {
            _isCOllidLimit = false;
        }
    }

  
}
