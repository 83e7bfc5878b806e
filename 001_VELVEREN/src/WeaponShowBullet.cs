using UnityEngine;

/// <summary>
/// the shop showcase's bullet: flies along its right at speed (UI units per second)
/// </summary>
public class WeaponShowBullet : MonoBehaviour
{
    private float speed;

    public void StartMove(float speed)
    {
        this.speed = speed;
    }

    void Update()
    {
        transform.position = transform.position + transform.right * speed * Time.deltaTime;
    }
}
