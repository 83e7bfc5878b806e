/*
 * A component whose Start and Update are empty; it adds no behaviour.
 */
using UnityEngine;

public class HeadCollic : MonoBehaviour
{
    public HeadCollic() { }

    private void Start()
    {
    }

    private void Update()
    {

    }
}
