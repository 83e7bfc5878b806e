/*
 * Destroys its own GameObject once deactiveTime seconds have passed after Start.
 */
using UnityEngine;

public class DeactiveSelf : MonoBehaviour
{
    public float deactiveTime;
    private void Start()
    {
        Invoke("Deactive", deactiveTime);
    }
    void Deactive()
    {
        Destroy(gameObject);
    }
}
