using UnityEngine;

/// <summary>
/// a dropped magazine: held for invokeTime seconds, then it falls and plays its sound once when it lands
/// </summary>
public class Cartridge : MonoBehaviour
{
    private string soundName;
    private float gravityScale;
    private bool landed;

    public void Init(float invokeTime, string soundName)
    {
        this.soundName = string.IsNullOrEmpty(soundName) ? AudioName.PistolOnFloorName : soundName;
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        gravityScale = body.gravityScale;
        body.gravityScale = 0;
        Invoke("Fall", invokeTime);
    }

    void Fall()
    {
        GetComponent<Rigidbody2D>().gravityScale = gravityScale;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!landed)
        {
            landed = true;
            MyAudioManager.Instance.Play(soundName, transform.position);
        }
    }
}
