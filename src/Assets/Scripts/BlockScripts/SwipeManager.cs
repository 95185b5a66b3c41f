/*
 * Turns a one-finger touch on a block into a drag along one axis, then snaps the block when the
 * touch ends. On the first touch frame, Update raycasts to find a block tagged as a normal or red
 * block and asks Clicked whether it may be dragged. While the drag lasts, DragWithFinger runs
 * every frame and keeps the block within its bounds. Lifting or cancelling the touch, adding a
 * second finger, or losing application focus ends the drag, clears moving and calls
 * TouchMoveToClosest.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    public GameManager GM;

    private Touch t;

    private string blockTag = "block";
    private string redBlockTag = "redBlock";
    private Vector2 actualTouchPosition;
    private Vector2 localTouchPosition;

    // Moved stuff from update to avoid variable creation
    private float offset = 0;
    private GameObject draggedBlock = null;
    
    private Transform blockTransform = null;
    private Blocks blockScript = null;
    private bool dragging = false;
    private Ray ray;

    private RaycastHit hit;

    void Update()
    {
        // While a drag is active, a second finger does not skip the frame, so the release branch
        // below sees touchCount above 1 and ends the drag.
        if (Input.touchCount == 1 || (dragging && Input.touchCount > 1))
        {
            t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(t.position);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null)
                    {
                        if (hit.collider.tag == this.blockTag || hit.collider.tag == this.redBlockTag)
                        {
                            draggedBlock = hit.collider.gameObject;
                            blockTransform = draggedBlock.transform;
                            blockScript = draggedBlock.GetComponent<Blocks>();
                            // Clicked decides whether this touch starts a drag; if it returns
                            // false the block is cached but never moved.
                            dragging = blockScript.Clicked();
                        }
                    }
                }
            }
            if (dragging)
            {
                blockScript.moving = true;
                DragWithFinger();
                // The block is moved once more on the ending frame, before it is released and
                // snapped.
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled || Input.touchCount > 1)
                {
                    dragging = false;
                    if (blockScript != null)
                    {
                        blockScript.moving = false;
                        blockScript.TouchMoveToClosest();
                    }
                    draggedBlock = null;
                    blockTransform = null;
                    blockScript = null;
                    // Resetting offset to 0 makes the next drag capture a fresh grab offset on its
                    // first frame.
                    offset = 0;
                }
            }
        }
    }

    /// <summary>
    /// Moves the block horizontally when rotation is true and vertically otherwise. The touch point
    /// is shifted by 3.7 and 3.8 times gameFieldScale (plus 0.85 on y) and divided by
    /// gameFieldScale, so it can be compared with board positions 1.5 apart. Past a bound,
    /// localPosition is pinned to that bound; otherwise the world position follows the touch at z
    /// -1.
    /// </summary>
    void DragWithFinger()
    {
        // Horizontal movement
        if (blockScript.rotation)
        {
            actualTouchPosition = Camera.main.ScreenToWorldPoint(t.position);
            actualTouchPosition.y = blockTransform.position.y;
            if (offset == 0)
            {
                // Captured on the first drag frame and subtracted every frame after: a touch at x
                // 2.3 on a block at x 2.0 keeps the block 0.3 left of the finger instead of
                // jumping under it.
                offset = actualTouchPosition.x - blockTransform.position.x;
            }
            actualTouchPosition.x -= offset;

            localTouchPosition =
                actualTouchPosition + new Vector2(3.7f * GM.gameFieldScale, 3.8f * GM.gameFieldScale + 0.85f);
            localTouchPosition = localTouchPosition / GM.gameFieldScale;
            if (localTouchPosition.x < blockScript.boundMin * 1.5f)
            {
                // Subtracting the current x minus the bound sets localPosition.x exactly to
                // boundMin*1.5.
                blockTransform.localPosition -= new Vector3(blockTransform.localPosition.x - blockScript.boundMin * 1.5f,
                    0,
                    0);
            }
            else if (localTouchPosition.x > blockScript.boundMax * 1.5f - 1.5f * (blockScript.length - 1))
            {
                // The right limit leaves room for the block's other length-1 cells: with boundMax
                // 5 and length 2 the anchor stops at 7.5 - 1.5 = 6.
                blockTransform.localPosition -=
                    new Vector3(blockTransform.localPosition.x - blockScript.boundMax * 1.5f + 1.5f * (blockScript.length - 1),
                        0, 0);
            }
            else
            {
                blockTransform.position = new Vector3(actualTouchPosition.x, actualTouchPosition.y, -1);
            }
            // Vertical movement
        }
        else
        {
            actualTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            actualTouchPosition.x = blockTransform.position.x;
            if (offset == 0)
            {
                offset = actualTouchPosition.y - blockTransform.position.y;
            }
            actualTouchPosition.y -= offset;

            localTouchPosition =
                actualTouchPosition + new Vector2(3.7f * GM.gameFieldScale, 3.8f * GM.gameFieldScale + 0.85f);
            localTouchPosition = localTouchPosition / GM.gameFieldScale;
            // The anchor is capped at boundMax*1.5 from above, and the lower limit adds length-1
            // cells so the cells below the anchor stay at or above boundMin*1.5.
            if (localTouchPosition.y > blockScript.boundMax * 1.5f)
            {
                blockTransform.localPosition -= new Vector3(0,
                    blockTransform.localPosition.y - blockScript.boundMax * 1.5f,
                    0);
            }
            else if (localTouchPosition.y < blockScript.boundMin * 1.5f + 1.5f * (blockScript.length - 1))
            {
                blockTransform.localPosition -=
                    new Vector3(0, blockTransform.localPosition.y - blockScript.boundMin * 1.5f - 1.5f * (blockScript.length - 1), 0);
            }
            else
            {
                blockTransform.position = new Vector3(actualTouchPosition.x, actualTouchPosition.y, -1);
            }
        }
    }
    /// <summary>
    /// Losing focus mid-drag releases and snaps the block as on touch end; the cached references
    /// stay, but the next touch start replaces them.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (gameObject.activeInHierarchy == true)
        {
            if (hasFocus == false && dragging == true)
            {
                dragging = false;
                blockScript.moving = false;
                blockScript.TouchMoveToClosest();
                offset = 0;
            }

        }
    }
}
