/*
 * Flies one missile from its start point to its end point and tears it down when it is shot, when
 * it hits a survivor or when its path runs out. InitMissile stores the kind and index, then
 * registers the missile through Init. Start builds a precomputed curve for three of the kinds, or
 * sets up a straight accelerating flight for Elegant. Each unpaused Update applies the rotation
 * computed on the previous step and then advances the missile. Active, ActiveBig and the
 * end-of-path branches share one shutdown: the collider and Clips are disabled, isActive is set
 * and the object is destroyed after 0.85 s.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTETIA.Util;

public class ThrowenMissile : ThrowenObj
{
    /// <summary>
    /// Hidden when the missile is shot, hits a survivor or finishes its path, so it vanishes at
    /// once while the GameObject waits out its delayed Destroy.
    /// </summary>
    public SpriteRenderer[] Clips;

    private ThrowenMissileType missileType;
    /// <summary>
    /// Parity picks which side the first sideways move goes to; in Clustered and Dispersed, values
    /// 1 to 4 pick distinct fan offsets and any other value takes the default case.
    /// </summary>
    private int missileIndex;
    /// <summary>
    /// Written by the Move methods after each step and applied by Update on the next frame, so the
    /// facing trails the position by one step.
    /// </summary>
    private Quaternion targetRotation;

    //Elegant
    private float ele_acc;
    /// <summary>
    /// Elegant speed starts at ele_currSpeed, rises by ele_acc per second and is clamped to this
    /// value; ele_dirct is the unit start-to-end direction the heading turns toward.
    /// </summary>
    private float ele_maxSpeed;
    private float ele_currSpeed;
    private Vector3 ele_dirct;

    // Use this for initialization
    public void InitMissile(Vector3 startPoint, Vector3 endPoint, float damage, ThrowenMissileType missileType, int missileIndex)
    {
        this.missileType = missileType;
        this.missileIndex = missileIndex;
        // The type and index must be stored before Init, because Start runs later and reads them.
        Init(startPoint, endPoint, damage);
    }

    /// <summary>
    /// Every missile starts with 1 hp, so one hit of 1 or more, or smaller hits that add up to 1,
    /// sets off teardown in GetHit.
    /// </summary>
    public override void Init(Vector3 startPoint, Vector3 endPoint, float damage)
    {
        _type = ThrowenObjType.Missile;
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.damage = damage;
        hp = 1f;
        ThrowenObjManager.Instance.Add(this);
    }

    /// <summary>
    /// Unity calls this before the first Update, so InitMissile must already have run; a
    /// missileType outside the four kinds builds no path.
    /// </summary>
    void Start()
    {
        if (missileType == ThrowenMissileType.Normal)
        {
            NormalStart();
        }
        else if (missileType == ThrowenMissileType.Clustered)
        {
            ClusteredStart();
        }
        else if (missileType == ThrowenMissileType.Dispersed)
        {
            DispersedStart();
        }
        else if (missileType == ThrowenMissileType.Elegant)
        {
            ElegantStart();
        }
    }

    void Update()
    {
        // Nothing moves while paused or after a teardown has set isActive; each call advances
        // exactly one path point, so a pause freezes the flight in place.
        if (!isActive&&!GameUIManager.Instance.isPause)
        {
            if (missileType == ThrowenMissileType.Normal)
            {
                transform.rotation = targetRotation;
                NormalMove();
            }
            else if (missileType == ThrowenMissileType.Clustered)
            {
                transform.rotation = targetRotation;
                ClusteredMove();
            }
            else if (missileType == ThrowenMissileType.Dispersed)
            {
                transform.rotation = targetRotation;
                DispersedMove();
            }
            else if (missileType == ThrowenMissileType.Elegant)
            {
                // Elegant turns gradually, and its Slerp fraction grows with speed: at 3.2 and a
                // 1/60 s frame it is about 0.0005 per frame, and at the 14.5 cap about 0.0024.
                transform.rotation=Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * ele_currSpeed/100f);
                ElegantMove();
            }
  
        }
    }

    public override void GetHit(float damage)
    {
        hp -= damage;
        // Reaching zero or below reports the hit through HitRemove and then runs the shot-down
        // teardown.
        if (hp <= 0)
        {
            ThrowenObjManager.Instance.HitRemove(this);
            Active();
        }
    }

    protected override void Active()
    {
        // Shot-down teardown, with the break effect and a 0.03 shake; ActiveBig uses a 0.1 shake
        // and the BigBoom sound for a survivor hit.
        ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileBreak, transform.position, 5f);
        VibrationDemo.Instance.BomberShake(0.03f);
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.BreakingGlass, 1), transform.position, 0.9f, 0.9f);
        GetComponent<Collider2D>().enabled = false;
        foreach (var clid in Clips)
        {
            clid.enabled = false;
        }
        // Setting isActive stops Update from moving the missile during the 0.85 s before it is
        // destroyed.
        isActive = true;
        ThrowenObjManager.Instance.Del(this);
        Destroy(gameObject, 0.85f);
        RemoveParFromSelf();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only objects on layer 21 that have a SurvivorHitListener on themselves or a parent
        // count; anything else leaves the missile flying.
        if (collision.gameObject.layer == 21)
        {
            if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null) return;
            collision.gameObject.GetComponentInParent<SurvivorHitListener>().GetHit(damage);
            VibrationDemo.Instance.ShakeOneTime();
            ActiveBig();
        }
    }

    void RemoveParFromSelf()
    {
    }

    /// <summary>
    /// Impact teardown after damaging a survivor: the same shutdown as Active, but with the
    /// MissileHit effect, a stronger shake and the BigBoom sound.
    /// </summary>
    private void ActiveBig()
    {
        ThrowenObjManager.Instance.Del(this);
        ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileHit, transform.position, 5f);
        VibrationDemo.Instance.BomberShake(0.1f);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform.position, 1f, 1.75f);
        GetComponent<Collider2D>().enabled = false;
        foreach (var clid in Clips)
        {
            clid.enabled = false;
        }
        isActive = true;
        Destroy(gameObject, 0.85f);
        RemoveParFromSelf();
    }

    /// <summary>
    /// Builds a quartic Bézier path from the control points start, highPoint, leftPoint, rightPoint
    /// and end, using nested lerps (de Casteljau), with one sample per frame of flight.
    /// </summary>
    void NormalStart()
    {
        //设置随机，确保向左向右靠近shooter的弹道
        float rn = Random.Range(0f, 1f) > 0.5f ? 1f : -1f;
        Vector2 highPoint = new Vector2(startPoint.x, startPoint.y);//起始点高点（很高）
        Vector2 leftPoint;//到自机左侧本体高度待机点
        Vector2 rightPoint;//到自机右侧本体高度待机点
        // leftPoint sits 5.5/9 and rightPoint 2.5/9 of the x distance back from end toward start,
        // so start.x 9 and end.x 0 give 5.5 and 2.5. Their y values lie on opposite sides of
        // start.y, about 0.35 and 0.25 of the distance away. Both odd parity and rn flip which of
        // the two is above.
        if (missileIndex % 2 == 1)
        {
            leftPoint = new Vector2((startPoint.x - endPoint.x) / 9f * 5.5f + endPoint.x, startPoint.y + Vector2.Distance(startPoint, endPoint) * Random.Range(0.35f, 0.36f) * rn);
            rightPoint = new Vector2((startPoint.x - endPoint.x) / 9f * 2.5f + endPoint.x, startPoint.y - Vector2.Distance(startPoint, endPoint) * Random.Range(0.25f, 0.26f) * rn);
        }
        else
        {//先左后右
            leftPoint = new Vector2((startPoint.x - endPoint.x) / 9f * 5.5f + endPoint.x, startPoint.y - Vector2.Distance(startPoint, endPoint) * Random.Range(0.35f, 0.36f) * rn);
            rightPoint = new Vector2((startPoint.x - endPoint.x) / 9f * 2.5f + endPoint.x, startPoint.y + Vector2.Distance(startPoint, endPoint) * Random.Range(0.25f, 0.26f) * rn);
        }

        // One point is used per Update, so pointCount is the flight length in frames: distance 10
        // with f_FPS 60 gives 85. A distance of zero gives no points, and the first NormalMove
        // goes straight to teardown.
        pointCount = Mathf.RoundToInt(Vector3.Distance(startPoint, endPoint) * 8.5f * GlobalManager.Instance.f_FPS / 60f);
        index = 0;
        movePoints = new List<Vector3>();
        movePoints.Clear();
        // t runs from 0 to (pointCount-1)/pointCount, so the first point is the start and the path
        // stops one step short of t = 1.
        for (int i = 0; i < pointCount; i++)
        {
            Vector3 point1 = Vector3.Lerp(startPoint, highPoint, (float)i / (float)pointCount);
            Vector3 point2 = Vector3.Lerp(highPoint, leftPoint, (float)i / (float)pointCount);
            Vector3 point3 = Vector3.Lerp(leftPoint, rightPoint, (float)i / (float)pointCount);
            Vector3 point4 = Vector3.Lerp(rightPoint, endPoint, (float)i / (float)pointCount);
            Vector3 point12 = Vector3.Lerp(point1, point2, (float)i / (float)pointCount);
            Vector3 point23 = Vector3.Lerp(point2, point3, (float)i / (float)pointCount);
            Vector3 point34 = Vector3.Lerp(point3, point4, (float)i / (float)pointCount);
            Vector3 point13 = Vector3.Lerp(point12, point23, (float)i / (float)pointCount);
            Vector3 point24 = Vector3.Lerp(point23, point34, (float)i / (float)pointCount);
            Vector3 point14 = Vector3.Lerp(point13, point24, (float)i / (float)pointCount);
            movePoints.Add(point14);
        }
        // Called once here so position and targetRotation are already set before the first Update.
        NormalMove();
    }

    void NormalMove()
    {
        if (index < pointCount)
        {
            // Matching z keeps the look direction in the XY plane. The extra 90° yaw points the
            // object's local -x axis along that direction, which is the same axis ElegantMove
            // flies along.
            targetRotation = Quaternion.LookRotation(movePoints[index] - new Vector3(transform.position.x, transform.position.y, movePoints[index].z)) * Quaternion.Euler(0f, 90f, 0f);
            transform.localPosition = movePoints[index];
            index++;
        }
        else
        {
            // The path ran out without a hit: the missile breaks where it is, with the same
            // shutdown as Active but without sound or shake.
            GetComponent<Collider2D>().enabled = false;
            foreach (var clid in Clips)
            {
                clid.enabled = false;
            }
            isActive = true;
            ThrowenObjManager.Instance.Del(this);
            Destroy(gameObject, 0.85f);
            ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileBreak, transform.position, 5f);
        }
    }


    /// <summary>
    /// Builds a degree-six Bézier with seven control points, evaluated through GetPoint. The points
    /// are the start, two points 2.5 to either side at the top of the camera's observation area, a
    /// fan point, and points halfway and three-quarters of the way from the fan point to the end.
    /// </summary>
    void ClusteredStart()
    {
        Vector3[] points = new Vector3[7];
        Vector2 point1, point2, point3, point4, point5;
        // Needs a CameraObsView under the main camera; the height of its Up transform sets how
        // high the missile climbs.
        float ObsvUp = Camera.main.GetComponentInChildren<CameraObsView>().Up.position.y;
        Vector2 head = new Vector2(startPoint.x, ObsvUp);
        if (missileIndex % 2 == 1)
        {
            point1 = new Vector2(startPoint.x+2.5f, ObsvUp);
            point2 = new Vector2(startPoint.x - 2.5f, ObsvUp);
        }
        else
        {//先左后右
            point1 = new Vector2(startPoint.x - 2.5f, ObsvUp);
            point2 = new Vector2(startPoint.x + 2.5f, ObsvUp);
        }      
        // Indices 1 to 4 put the fan point about 6 units from head, at roughly 0°, 30°, 45° and
        // 60° above the rightward horizontal; any other index goes straight up.
        switch (missileIndex)
        {
            case 1: point3 = head + new Vector2(6f, 0); break;
            case 2: point3 = head + new Vector2(5.13f, 3); break;
            case 3: point3 = head + new Vector2(4.23f, 4.23f); break;
            case 4: point3 = head + new Vector2(3f, 5.13f); break;
            default: point3 = head + new Vector2(0f, 6f); break;
        }
        point4 = (point3 + endPoint.Vector3ToVector2()) / 2;
        point5 = (point4 + endPoint.Vector3ToVector2()) / 2;

        points[0] = startPoint;
        points[1] = point1;
        points[2] = point2;
        points[3] = point3;
        points[4] = point4;
        points[5] = point5;
        points[6] = endPoint;

        // This uses factor 8 where Normal uses 8.5, so distance 10 at f_FPS 60 gives 80 frames.
        pointCount = Mathf.RoundToInt(Vector3.Distance(startPoint, endPoint) * 8f * GlobalManager.Instance.f_FPS / 60f);
        index = 0;
        movePoints = new List<Vector3>();
        movePoints.Clear();
        // Sampling starts at i = 1 and ends at t = 1, so the start itself is skipped and the last
        // point is exactly endPoint.
        for (int i = 1; i <= pointCount; i++)
        {
            Vector3 xt = GetPoint(((float)i) / ((float)pointCount), points);
            movePoints.Add(xt);
        }
        ClusteredMove();
    }
    /// <summary>
    /// Uses the same stepping and end-of-path teardown as NormalMove.
    /// </summary>
    void ClusteredMove()
    {
        if (index < pointCount)
        {
            targetRotation = Quaternion.LookRotation(movePoints[index] - new Vector3(transform.position.x, transform.position.y, movePoints[index].z)) * Quaternion.Euler(0f, 90f, 0f);
            transform.localPosition = movePoints[index];
            index++;
        }
        else
        {
            GetComponent<Collider2D>().enabled = false;
            foreach (var clid in Clips)
            {
                clid.enabled = false;
            }
            isActive = true;
            ThrowenObjManager.Instance.Del(this);
            Destroy(gameObject, 0.85f);
            ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileBreak, transform.position, 5f);
        }
    }

    /// <summary>
    /// A nine-point, degree-eight form of the clustered path. Head sits 15 to the right of start
    /// and 10 above the top of the observation area, and the fan offsets range from (20,-15) to
    /// (-20,15). Four halvings then place points 1/2, 3/4, 7/8 and 15/16 of the way to the end.
    /// </summary>
    void DispersedStart()
    {
        Vector3[] points = new Vector3[9];
        Vector2 point1, point2, point3, point4, point5, point6, point7;
        float ObsvUp = Camera.main.GetComponentInChildren<CameraObsView>().Up.position.y;
        Vector2 head = new Vector2(startPoint.x + 15, ObsvUp+10f);
        if (missileIndex % 2 == 1)
        {
            point1 = new Vector2(startPoint.x + 2.5f, ObsvUp );
            point2 = new Vector2(startPoint.x - 2.5f, ObsvUp);
        }
        else
        {//先左后右
            point1 = new Vector2(startPoint.x - 2.5f, ObsvUp);
            point2 = new Vector2(startPoint.x + 2.5f, ObsvUp);
        }
        switch (missileIndex)
        {
            case 1: point3 = head + new Vector2(20f, -15f); break;
            case 2: point3 = head + new Vector2(10f, -7.5f); break;
            case 3: point3 = head + new Vector2(0f, 7.05f); break;
            case 4: point3 = head + new Vector2(-10f, 10f); break;
            default: point3 = head + new Vector2(-20f, 15f); break;
        }
        point4 = (point3 + endPoint.Vector3ToVector2()) / 2;
        point5 = (point4 + endPoint.Vector3ToVector2()) / 2;
        point6 = (point5 + endPoint.Vector3ToVector2()) / 2;
        point7 = (point6 + endPoint.Vector3ToVector2()) / 2;

        points[0] = startPoint;
        points[1] = point1;
        points[2] = point2;
        points[3] = point3;
        points[4] = point4;
        points[5] = point5;
        points[6] = point6;
        points[7] = point7;
        points[8] = endPoint;

        // Factor 12 makes this the slowest kind per unit of distance: distance 10 at f_FPS 60
        // gives 120 frames.
        pointCount = Mathf.RoundToInt(Vector3.Distance(startPoint, endPoint) * 12f * GlobalManager.Instance.f_FPS / 60f);
        index = 0;
        movePoints = new List<Vector3>();
        movePoints.Clear();
        for (int i = 1; i <= pointCount; i++)
        {
            Vector3 xt = GetPoint(((float)i) / ((float)pointCount), points);
            movePoints.Add(xt);
        }
        DispersedMove();
    }
    /// <summary>
    /// Uses the same stepping and end-of-path teardown as NormalMove.
    /// </summary>
    void DispersedMove()
    {
        if (index < pointCount)
        {
            targetRotation = Quaternion.LookRotation(movePoints[index] - new Vector3(transform.position.x, transform.position.y, movePoints[index].z)) * Quaternion.Euler(0f, 90f, 0f);
            transform.localPosition = movePoints[index];
            index++;
        }
        else
        {
            GetComponent<Collider2D>().enabled = false;
            foreach (var clid in Clips)
            {
                clid.enabled = false;
            }
            isActive = true;
            ThrowenObjManager.Instance.Del(this);
            Destroy(gameObject, 0.85f);
            ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileBreak, transform.position, 5f);
        }
    }

    /// <summary>
    /// No path is built; speed and heading drive the flight each frame, and the 10 s Destroy ends
    /// it unless it is shot or hits a survivor first.
    /// </summary>
    void ElegantStart()
    {
        ele_acc = 8;
        ele_maxSpeed = 14.5f;
        ele_currSpeed = 3.2f;
        ele_dirct = endPoint - startPoint;
        ele_dirct = ele_dirct.normalized;

        // Del is called here at launch, whereas the other kinds call it only at teardown.
        ThrowenObjManager.Instance.Del(this);

        Destroy(gameObject, 10f);
    }

    /// <summary>
    /// Moves along -transform.right, which the Slerp in Update swings toward ele_dirct. Speed grows
    /// by 8 per second from 3.2 and reaches the 14.5 cap after about 1.41 s.
    /// </summary>
    void ElegantMove()
    {
        targetRotation = Quaternion.LookRotation(ele_dirct) * Quaternion.Euler(0f, 90f, 0f);
        transform.localPosition += (-transform.right) * ele_currSpeed * Time.deltaTime;
        ele_currSpeed += ele_acc * Time.deltaTime;
        if (ele_currSpeed >= ele_maxSpeed)
        {
            ele_currSpeed = ele_maxSpeed;
        }
    }

    /// <summary>
    /// Evaluates the curve defined by points at t, working on a copy so the caller's array stays as
    /// it is.
    /// </summary>
    public Vector3 GetPoint(float t, Vector3[] points)
    {
        Vector3[] t_points = new Vector3[points.Length];
        t_points = (Vector3[])points.Clone();
        return GetLerpPoint(t_points, t);
    }

    /// <summary>
    /// Each recursion level lerps neighbouring points, leaving one fewer each time, until two
    /// remain: (0,0), (2,2), (4,0) at t 0.5 give (1,1) and (3,1), then (2,1). At least two points
    /// are needed to reach the base case.
    /// </summary>
    public Vector3 GetLerpPoint(Vector3[] pos, float t)
    {
        if (pos.Length == 2)
        {
            return Vector3.Lerp(pos[0], pos[1], t);
        }
        Vector3[] newPos = new Vector3[pos.Length - 1];
        for(int i = 0; i < pos.Length - 1; i++)
        {
            newPos[i] = Vector3.Lerp(pos[i], pos[i+1], t);
        }
        return GetLerpPoint(newPos, t);
    }
    
}
