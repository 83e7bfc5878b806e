/*
 * Moves a platform along a closed loop of points. It waits StopTime seconds at each point and then
 * speeds up from rest to Speed on each leg. It counts catches, and reaching a station point clears
 * that count. Update holds all of the motion. CallTexi sends the platform straight to StartPoint,
 * marked by nextPointIndex -1, where it becomes catchable and then starts the loop again from
 * AllPoints[0]. Arrived and CanCatched stay set only during the stop that follows. Start places
 * the platform at StartPoint, aims it at AllPoints[0] and attaches the catch-area listener.
 */
using OBTETIA.Util;
using UnityEngine;

public class MovingCranePlatform : PropBase
{
    public BoxCollider2D CatchArea;
    public BoxCollider2D CollisionArea;
    public Transform[] AllPoints;
    public Transform[] StationPoints;
    public Transform StartPoint;
    public float Speed;
    public int RouteID;
    public int RouteLayer;
    public bool NeedChangeToStation = false;
    public Animator Anima;
    public Transform Platform;
    public float StopTime = 1.5f;

    public float Acc = 0.03f;
    private float currSpeed;
    private float stopTimer;
    private Vector2 direction;
    private float dist;
    private int currCatchedCount = 0;

    /// <summary>
    /// Index of the point the platform is heading to; -1 means it is heading to StartPoint after
    /// CallTexi.
    /// </summary>
    private int nextPointIndex;
    private Vector3 prevPoint;
    private Vector3 nextPoint;
    private bool arrived = false;
    private bool canCatched = false;
    public bool Arrived
    {
        get
        {
            return arrived;
        }
    }

    public bool CanCatched
    {
        get
        {
            return canCatched;
        }
    }

    public bool IsActive = true;
    private string RightName = "Right";
    public int MaxCatchedCount = 5;
    public bool NeedLoopAudio = true;
    private AudioSource moveLoop;
    private void Start()
    {
        InitBase();
        if (NeedLoopAudio)
        {
            // The source returned by Play is stopped at once and restarted only when the platform
            // starts active, so an inactive platform stays silent until CallTexi.
            moveLoop = MyAudioManager.Instance.Play(AudioName.ElevatorMoveLoop, transform.position, false, true);
            moveLoop.Stop();
            if (IsActive)
                moveLoop.Play();
        }

        currSpeed = 0;
        stopTimer = 0;
        MovingCranePlatformListener listener = CatchArea.gameObject.AddComponent<MovingCranePlatformListener>();
        listener.SetOwner(this);
        if (NeedChangeToStation)
        {
            EnemyStartPoint sp = StartPoint.gameObject.AddComponent<EnemyStartPoint>();
            sp.ChangeToStation(this, RouteID, RouteLayer);
            sp.Init();
        }
            

        Platform.position = StartPoint.position;
        prevPoint = StartPoint.position;
        nextPoint = AllPoints[0].position;
        nextPointIndex = 0;
        Anima.SetBool(RightName, false);
    }

    private void Update()
    {
        if (IsActive)
        {
            direction = (nextPoint - prevPoint).normalized;
            dist = Vector2.Distance(nextPoint, prevPoint);
            if (stopTimer >= StopTime)
            {
                arrived = false;
                canCatched = false;
                if (currSpeed <= Speed)
                {
                    // Acceleration is scaled to 60 frames per second. With Acc 0.03, speed grows
                    // by about 0.03 per frame at 60 fps, so a Speed of 3 is reached after about
                    // 100 frames and then clamped.
                    currSpeed += Acc * Time.deltaTime * 60;
                    if (currSpeed > Speed)
                    {
                        currSpeed = Speed;
                    }
                }
                Platform.position = Platform.position + 1 * currSpeed * Tools.Vector2ToVector3(direction) * Time.deltaTime;
                // The platform is not snapped onto the point. The next leg's direction and length
                // are measured from the point itself, and the 0.01 margin lets a leg end slightly
                // short.
                if (Vector2.Distance(Platform.position, prevPoint) >= dist - 0.01f)
                {
                    if (nextPointIndex >= 0)
                    {
                        foreach (var item in StationPoints)
                        {
                            if (AllPoints[nextPointIndex] == item)
                            {
                                arrived = true;
                                UnCatch();
                                break;
                            }
                        }
                        prevPoint = AllPoints[nextPointIndex].position;
                        nextPointIndex++;
                        if (nextPointIndex >= AllPoints.Length)
                        {
                            nextPointIndex = 0;
                        }                       
                    }
                    else
                    {
                        // Reached StartPoint after CallTexi: the platform becomes catchable for
                        // this stop, and the loop restarts at AllPoints[0].
                        prevPoint = StartPoint.position;
                        canCatched = true;
                        nextPointIndex = 0;
                       

                    }
                    MyAudioManager.Instance.Play(AudioName.ElevatorTurn, transform.position);
                    nextPoint = AllPoints[nextPointIndex].position;
                    stopTimer = 0f;
                    currSpeed = 0;
                    Anima.SetBool(RightName, !Anima.GetBool(RightName));
                }
            }
            else
            {
                stopTimer += Time.deltaTime;
            }
        }
        
    }
    
    public void CallTexi()
    {
        IsActive = true;
        if (moveLoop != null && !moveLoop.isPlaying)
        {
            moveLoop.Play();
        }
        // Ignored while already heading to StartPoint or while anything is caught. Otherwise the
        // current leg is cut short, and a new leg runs from the platform's current position with
        // speed starting from rest.
        if (nextPointIndex >= 0 && currCatchedCount <= 0)
        {
            currSpeed = 0;
            prevPoint = Platform.position;
            nextPoint = StartPoint.position;
            nextPointIndex = -1;
            if (stopTimer >= StopTime)
            {
                

                Anima.SetBool(RightName, !Anima.GetBool(RightName));
            }
        }
    }

    public bool Catch(EnemyBase eb)
    {
        // With MaxCatchedCount 5, the first five calls return true and the sixth returns false
        // until UnCatch sets the count back to zero.
        if (currCatchedCount >= MaxCatchedCount)
        {
            return false;
        }
        else
        {
            currCatchedCount++;
            return true;
        }
    }

    public void UnCatch()
    {
        currCatchedCount = 0;
    }
        

    public Vector2 GetRandomCatchPos()
    {
        
        // x and y are the collider's right and top edges in its local units. With offset (0,0) and
        // size (4,2), x is 2 and y is 1, so the range -1..1 is passed to GetRandom and the point
        // sits 1 above the transform.
        float x = CollisionArea.offset.x + CollisionArea.size.x / 2;
        float y = CollisionArea.offset.y + CollisionArea.size.y / 2;
        return new Vector2(CollisionArea.transform.position.x + GetRandom(-x / 2, x / 2), CollisionArea.transform.position.y + y);
    }
}
