using UnityEngine;

public class HandsBoss : MonoBehaviour
{
    [SerializeField]
    private float _speed = 1.2f;
    private Vector3 _direction;
    private bool CanMove = true;
    [SerializeField]
    private AudioSource _audioS;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (CanMove)
        {
            // The normalized position points away from the world origin, so subtracting it moves
            // toward the origin at _speed units per second.
            _direction = transform.position.normalized;
            transform.position -= _direction * _speed * Time.deltaTime;

        }
    }

    /// <summary>
    /// Stops movement and its sound. Nothing here resumes either.
    /// </summary>
    public void StopMove()
    {
        CanMove = false;
        _audioS.Stop();
    }

}
