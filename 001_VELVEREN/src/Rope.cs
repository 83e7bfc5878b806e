/*
 * Component that only holds a public Owner reference to a PropBase and has no behavior of its own.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public PropBase Owner;
}
