/*
 * Drags the map with one finger. Each frame, the first touch's movement delta is scaled by 8 on HD
 * screens and by 4 otherwise, added to the position, and clamped to a fixed rectangle. Drags are
 * ignored during the tutorial or a tree update, when the touch lies outside a world-space area, or
 * while any dialog or the bank is visible. Instance finds the scene's MoveMap on first use and
 * caches it.
 */
using UnityEngine;

public class MoveMap : MonoBehaviour
{
    /// <summary>
    /// World-space area in which the touch point must lie for a drag to count; it is checked every
    /// frame, not only when the drag begins.
    /// </summary>
    private float xmin=-406f;
    private float xmax=486f;
    private float ymin=-353f;
    private float ymax=285f;

    /// <summary>
    /// Limits for the map's own position, applied by ClampVectorToMapSize.
    /// </summary>
    private float mapXMin = -160f;
    private float mapXMax = 160f;
    private float mapYMin = -337f;
    private float mapYMax = 345f;

    private bool mouseMoveStarted;

    private float minMouseMoveDistance = 1f;

    Vector2 startMouseMovePosition = Vector2.zero;
    Vector2 endMouseMovePosition = Vector2.zero;

    static MoveMap _inst;
    public static MoveMap Instance
    {
        get
        {
            // Unity treats a destroyed object as false here, so the lookup runs again once the
            // cached map is gone.
            if (!_inst)
            {
                _inst = GS.FindObj<MoveMap>();
            }
            return _inst;
        }
    }

    public void SetDefaultPosition()
    {
        transform.position = Vector3.zero;
    }

    void Update()
    {
        if (TutorialController.TutorialEnabled() || TreeUpdateController.updTree)
            return;

        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
                // Only Moved touches are used, and each frame's pixel delta is added, so the map
                // follows the finger.
                if (touch.phase == TouchPhase.Moved)
                {
                    Vector3 touchPos = Camera.main.ScreenToWorldPoint(touch.position);

                    if (touchPos.x < xmin || touchPos.x > xmax) return;
                    if (touchPos.y < ymin || touchPos.y > ymax) return;

                    //If there is no dialog exist on screen
                    if (!Utility.ExistActiveDialog
                        && !Utility.ExistModalDialog
                        && !Utility.ToolsDialogVisible
                        && !Singleton<BankController>.GetSingleton().IsVisible)
                    {
                        Vector3 moveVector = new Vector3(touch.deltaPosition.x, touch.deltaPosition.y, 0);

                        if (DeviceManager.isScreenHD())
                        {
                            moveVector *= 8f;
                        }
                        else
                        {
                            moveVector *= 4f;
                        }

                        Vector3 nextPosition = transform.position + moveVector;
                        nextPosition = ClampVectorToMapSize(nextPosition);
                        transform.position = nextPosition;
                    }
                }
            }
    }


    /// <summary>
    /// Clamps x and y separately and keeps z: (200, -400, 5) becomes (160, -337, 5).
    /// </summary>
    private Vector3 ClampVectorToMapSize (Vector3 pos) {
        float x = 0;
        float y = 0;
        float z = 0;

        if (pos.x < mapXMin) {
            x = mapXMin;
        } else if (pos.x > mapXMax){
            x = mapXMax;
        } else {
            x = pos.x;
        }

        if (pos.y < mapYMin) {
            y = mapYMin;
        } else if (pos.y > mapYMax){
            y = mapYMax;
        } else {
            y = pos.y;
        }
        z = pos.z;

        return new Vector3 (x, y, z);
    }
} // End of class
