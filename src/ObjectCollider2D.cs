/*
 * Invokes an inspector-set event when one chosen object enters this object's 2D trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectCollider2D : MonoBehaviour
{
    public GameObject targetCollider2D;
    public UnityEvent onCollider2DEnter;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any other entering object is ignored.
        if (other.gameObject == targetCollider2D)
        {
            onCollider2DEnter.Invoke();
        }
    }
}
