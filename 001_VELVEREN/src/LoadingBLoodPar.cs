using UnityEngine;

/// <summary>
/// the blood effect of the loading bar
/// </summary>
public class LoadingBLoodPar : MonoBehaviour
{
}
