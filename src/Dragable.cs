/*
 * Moves the object with the mouse while the button is held. It keeps the offset from the grab
 * point so the object doesn't jump to the cursor.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Dragable : MonoBehaviour
{
    private bool dragging;
    private Vector3 offset;

    void Update()
    {
        if (dragging)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
        }
    }

    private void OnMouseDown()
    {
        offset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The box collider is shrunk to 0.1 while dragging and reset to a fixed 1×1 on release,
        // not to its original size.
        ShrinkCollider(true);
        dragging = true;
    }

    private void OnMouseUp()
    {
        ShrinkCollider(false);
        dragging = false;
    }

    void ShrinkCollider(bool shrink = true)
    {
        BoxCollider2D boxCollider;
        gameObject.TryGetComponent(out boxCollider);

        boxCollider.size = shrink ? Vector2.one * 0.1f : Vector2.one;
    }
}
