using UnityEngine;

/// <summary>
/// the muzzle flash of a weapon: shown while firing
/// </summary>
public class BulletFlash : MonoBehaviour
{
    public void Play()
    {
        gameObject.SetActive(true);
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }
}
