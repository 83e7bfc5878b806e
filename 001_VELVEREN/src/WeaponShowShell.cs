using UnityEngine;

/// <summary>
/// the shop showcase's ejected casing: spins by its angle while it flies
/// </summary>
public class WeaponShowShell : MonoBehaviour
{
    private float rotateSpeed;

    public void StartMove(float rotateAngle)
    {
        rotateSpeed = rotateAngle * 10;
    }

    void Update()
    {
        transform.rotation = transform.rotation * Quaternion.Euler(0, 0, rotateSpeed * Time.deltaTime);
    }
}
