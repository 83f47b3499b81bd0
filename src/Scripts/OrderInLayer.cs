/*
 * Switches this sprite's sorting order between two inspector values. The over-collider order
 * applies while a Player-tagged collider is inside the trigger. The default order is set at Start
 * and restored on exit.
 */
using UnityEngine;

public class OrderInLayer : MonoBehaviour
{
    [SerializeField]
    private int _defaultOrder;
    [SerializeField]
    private int _OverColliderOrder;
    private SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        sprite.sortingOrder = _defaultOrder;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            sprite.sortingOrder = _OverColliderOrder;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            sprite.sortingOrder = _defaultOrder;
        }
    }
}
