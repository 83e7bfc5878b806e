using UnityEngine;

/// <summary>
/// an ejected casing: spins until it lands, then plays its sound once (the casing sound when none is given)
/// </summary>
public class Shell : MonoBehaviour
{
    private float rotateSpeed;
    private string soundName;
    private bool landed;

    public void Init(float rotZ, string soundName)
    {
        rotateSpeed = rotZ * 10;
        this.soundName = string.IsNullOrEmpty(soundName) ? AudioName.BulletCasingName : soundName;
        landed = false;
    }

    void Update()
    {
        if (!landed)
        {
            transform.rotation = transform.rotation * Quaternion.Euler(0, 0, rotateSpeed * Time.deltaTime);
        }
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
