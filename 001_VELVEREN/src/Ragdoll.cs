using UnityEngine;

/// <summary>
/// an enemy's ragdoll: puts every renderer under the given object on a sorting layer, shifted by orderInLayer
/// </summary>
public class Ragdoll : MonoBehaviour
{
    public void SetLayer(int orderInLayer, GameObject parentGameObject, string layerName)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            Renderer renderer = child.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = layerName;
                renderer.sortingOrder += orderInLayer;
            }
            SetLayer(orderInLayer, child.gameObject, layerName);
        }
    }
}
