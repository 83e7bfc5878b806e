using UnityEngine;

/// <summary>
/// a scene object without a SpriteRenderer that keeps its own sorting order
/// </summary>
public class SceneObjectBase : MonoBehaviour
{
    public int sortingOrder;
}
