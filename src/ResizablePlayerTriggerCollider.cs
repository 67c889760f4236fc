/*
 * Switches the BoxCollider between size and center presets chosen by level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResizablePlayerTriggerCollider : PlayerTriggerCollider
{

    public Vector3[] sizes;
    public Vector3[] centers;
    private BoxCollider boxCollider;

    void Start ()
    {
        boxCollider = GetComponent<BoxCollider>();

        // Slot 0 is overwritten with the collider as authored, so level 0 restores it; before
        // Start, ChangeSize does nothing.
        sizes[0] = boxCollider.size;
        centers[0] = boxCollider.center;
    }

    public void ChangeSize(int lvl)
    {
        if (boxCollider != null)
        {
            boxCollider.size = sizes[lvl];
            boxCollider.center = centers[lvl];
        }
    }

}
