/*
 * Flies a gas bottle along a precomputed quadratic Bezier arc from its start to its end, through a
 * raised control point, at one point per frame. When it hits a survivor it bursts into gas. Init
 * stores the endpoints and damage, and Start then builds the path from them. The bottle destroys
 * itself when the path runs out, and GetHit does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 投掷物毒气
/// </summary>
public class ThrowenBottle : MonoBehaviour
{


    //开始点
    private Vector3 startPoint;
    //结束点
    private Vector3 endPoint;
    //中间最高点
    private Vector3 highPoint;
    //决定了投掷物的伤害
    private float damage;
    //投掷物血量
    private float hp;//0~1

    private int pointCount;
    private int index;
    //点集合
    private List<Vector3> movePoints;
    public Transform SmoothPar;


    //初始化数据
    public void Init(Vector3 startPoint, Vector3 endPoint, float damage)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.damage = damage;
        hp = 1;
    }


    // Use this for initialization
    void Start()
    {

        // The control point sits 5.5/9 of the way from end back toward start, raised above start
        // by 20 to 35 percent of the distance. For start (9,0) and end (0,0), x is 5.5 and y is
        // between 1.8 and 3.15.
        highPoint = new Vector2((startPoint.x-endPoint.x)/9*5.5f + endPoint.x, startPoint.y + Vector2.Distance(startPoint, endPoint) * Random.Range(0.2f, 0.35f));
        // At f_FPS 60 and a distance of 9, this gives 27 points, so the flight lasts 27 frames. A
        // distance of 0 gives no points, and the first Move destroys the bottle.
        pointCount = Mathf.RoundToInt(Vector3.Distance(startPoint, endPoint) * 3f * GlobalManager.Instance.f_FPS / 60);
        index = 0;
        movePoints = new List<Vector3>();
        movePoints.Clear();
        for (int i = 0; i < pointCount; i++)
        {
            Vector3 startToMid = Vector3.Lerp(startPoint, highPoint, i / (float)pointCount);
            Vector3 midToEnd = Vector3.Lerp(highPoint, endPoint, i / (float)pointCount);
            // Blending the two lerps at the same t traces the curve. Because t stops at
            // (pointCount-1)/pointCount, the last point falls just short of endPoint.
            Vector3 position = Vector3.Lerp(startToMid, midToEnd, i / (float)pointCount);
            movePoints.Add(position);
        }
        Move();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameUIManager.Instance.isPause)
        {
            return;
        }
        this.transform.RotateAround(Vector3.forward, 0.12f);
        Move();
    }

    void OnDrawGizmos()
    {

    }
    void Move()
    {
        if (index < pointCount)
        {
            // The path is applied as localPosition, one point per call with no deltaTime, so the
            // points are in the parent's space.
            transform.localPosition = movePoints[index];
            index++;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    //被击中
    public void GetHit(float damage)
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.gameObject.layer)
        {
            //攻击到人物
            case 21:
                if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null)
                {

                    Debug.Log(collision.gameObject.name);
                    return;
                }
                collision.gameObject.GetComponentInParent<SurvivorHitListener>().GetHit(damage);
                VibrationDemo.Instance.ShakeOneTime(0.7f);
                Active();
                break;
            case 15://风场
                break;
        }

    }

    void RemoveParFromSelf()
    {
        // The trail is moved to the bottle's parent so it outlives the bottle, then it is removed
        // after 2 seconds.
        SmoothPar.parent = this.transform.parent;
        Destroy(SmoothPar.gameObject, 2);
    }
    void Active()
    {
        // The gas effect lasts 2 seconds at the burst point.
        ParticlesManager.Instance.CreateParticle(ParticlesManager.GreenGasExplore, this.transform.position, 2f);
        MyAudioManager.Instance.Play(AudioName.Gasgrenade, this.transform.position, false, false);

        Destroy(this.gameObject);
    }
}
