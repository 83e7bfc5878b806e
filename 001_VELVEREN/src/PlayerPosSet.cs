/*
 * While the game is not paused, lets a touch that starts on this object's collider drag the player
 * around the screen. The first touch frame that overlaps the collider stores a grab offset and
 * sets hasSet. Each later frame with the touch still down moves owner to the touch's world point
 * minus that offset. Lifting the touch, or having a selected UI object whose name contains "Btn",
 * clears hasSet, so a new drag must hit the collider again.
 */
using UnityEngine;
using OBTETIA.Util;
using UnityEngine.EventSystems;

public class PlayerPosSet : MonoBehaviour {

    public Transform owner;
    /// <summary>
    /// World-space distance from this object's position to the grab point, so the player keeps its
    /// place under the finger. For example, a grab at (3,2) with this object at (2,2) gives (1,0);
    /// a later touch at (5,4) puts owner at (4,4).
    /// </summary>
    Vector2 touchStartPosOffset;
    bool hasSet;
    Collider2D collider;

    void Start() {
        collider = GetComponent<Collider2D>();
        owner = GameUIManager.Instance.player.transform;
    }

    void Update() {
        if (!GameUIManager.Instance.isPause) {
            if (owner != null) {
                owner = GameUIManager.Instance.player.transform;
            }
            Vector2 touchStartPos;
            Vector2 screenPos = Vector2.zero;
            if (InputHelper.touchCount > 0) {
                if (EventSystem.current.currentSelectedGameObject == null || (EventSystem.current.currentSelectedGameObject != null && !EventSystem.current.currentSelectedGameObject.name.Contains("Btn"))) {
                    if (hasSet) {
                        // MousePos01 is scaled by the screen size into pixels, and 10 is the depth
                        // passed to ScreenToWorldPoint.
                        screenPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                        touchStartPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 10f));
                        owner.position = touchStartPos - touchStartPosOffset;
                    } else {
                        // This hit test uses Input.mousePosition, while the drag math uses
                        // InputHelper.MousePos01.
                        Collider2D[] allCols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                        foreach (var item in allCols) {
                            if (item == collider) {
                                screenPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                                touchStartPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 10f));
                                touchStartPosOffset = touchStartPos - Tools.Vector3ToVector2(transform.position);
                                Debug.Log("pos is :" + transform.position + ",offset set as :" + touchStartPosOffset);
                                hasSet = true;
                            }
                        }
                    }
                } else {
                    // Touching a "Btn" UI object ends the drag instead of moving the player.
                    hasSet = false;
                }
            } else {
                hasSet = false;
            }
        }
    }
}
