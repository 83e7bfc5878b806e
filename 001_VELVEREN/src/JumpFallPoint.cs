/*
 * Route point that marks itself as a jump point when enabled and hands out one of up to three jump
 * forces, chosen at random.
 */
using UnityEngine;
/// <summary>
/// 跳坑点
/// </summary>
public class JumpFallPoint : RoutePointBase
{
    public Vector2 JumpPower = new Vector2(1f, 1f);
    public Vector2 JumpPowerSecond = new Vector2(1f, 1f);
    public Vector2 JumpPowerThird = new Vector2(1f, 1f);
    public bool IsSecond;
    public bool IsThird;

    public float OffsetX = 0.0f;
    public float OffsetY = 0.0f;

    public Vector2 GetJumpPower()
    {
        // With both flags set, each force gets about a third of the chance; IsThird alone is
        // ignored and falls to the last branch.
        if (IsThird && IsSecond)
        {
            float val = GetRandom(0.0f, 1.0f);
            if (val > 0.66f)
            {
                return JumpPower;
            }
            else if (val > 0.33f)
            {
                return JumpPowerSecond;
            }
            else
            {
                return JumpPowerThird;
            }
        }
        else if (IsSecond)
        {
            float val = GetRandom(0.0f, 1.0f);
            return (val > 0.5f) ? JumpPower : JumpPowerSecond;
        }
        else
        {
            // Single force: JumpPower plus a random extra of up to OffsetX and OffsetY.
            return new Vector2(JumpPower.x + GetRandom(0.0f, OffsetX), JumpPower.y + GetRandom(0.0f, OffsetY));
        }
    }

    private void OnEnable()
    {
        // The point type is set again on every enable.
        _type = RoutePointType.JumpFallPoint;
    }
    // 方便看到位置
    private void OnDrawGizmos()
    {
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
