/*
 * Points the player toward a survivor: while shown, each frame one pointer is centred on the
 * camera and turned toward the survivor's weight point, and a second is placed on the survivor's
 * follow point. SetShow turns tracking on or off, and SetNear or SetFar picks which pointer is
 * visible.
 */
using UnityEngine;

public class SurvivorPointer : MonoBehaviour
{

    public GameObject UIPointer;
    public GameObject FollowPointer;
    public SurvivorBase Survivor;
    private bool _isShow = false;

    // Use this for initialization
    void Start()
    {



    }
    void Update()
    {
        if (_isShow)
        {
            UIPointer.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, UIPointer.transform.position.z);
            // Vector2.Angle gives only 0 to 180 degrees, so the sign comes from which side of the
            // camera the survivor is on. A survivor straight below the camera gives 0 degrees.
            UIPointer.transform.localEulerAngles = new Vector3(UIPointer.transform.localEulerAngles.x, UIPointer.transform.localEulerAngles.y, Vector2.Angle(Vector2.up, Camera.main.transform.position-Survivor._weightPoint.transform.position) * (Camera.main.transform.position.x>Survivor._weightPoint.transform.position.x ? -1:1));

            FollowPointer.transform.position = Survivor.PointerFollowPoint.position;
        }
    }
    public void SetShow(bool isShow)
    {
        _isShow = isShow;
        // Showing does not activate either pointer; SetNear or SetFar must follow to make one
        // visible.
        if (!_isShow)
        {
            UIPointer.SetActive(false);
            FollowPointer.SetActive(false);
        }
    }
    public void SetNear()
    {
        UIPointer.SetActive(false);
        FollowPointer.SetActive(true);
    }
    public void SetFar()
    {
        UIPointer.SetActive(true);
        FollowPointer.SetActive(false);
    }


}
