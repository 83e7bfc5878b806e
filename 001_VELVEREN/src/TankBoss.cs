using UnityEngine;


/// <summary>
/// Unity creates MonoBehaviours itself; this constructor and the callbacks do nothing.
/// </summary>
public class TankBoss : MonoBehaviour
{
    public TankBoss()
    {
    }
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
