/*
 * Makes this ragdoll take on the current pose and look of the target hierarchy. SetOwner first
 * lists every descendant of this object in slots, depth first. It then walks the target's
 * hierarchy the same way, pairing each target node with the first unmatched slot of the same name.
 * For each pair it copies position and rotation, and sprite settings where both sides have a
 * SpriteRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRagDoll : MonoBehaviour
{
    public GameObject target;
    /// <summary>
    /// Descendants still waiting for a match; each one is removed once paired, so it can be matched
    /// at most once.
    /// </summary>
    List<GameObject> slots;
    int orderInLayer;
    public void SetOwner(GameObject owner)
    {
        target = owner;
        slots = new List<GameObject>();
        slots.Clear();
        Recursive(gameObject);
        SetInfo(target);
    }
    void Update()
    {

    }

    /// <summary>
    /// Adds each child before that child's own children, so same-named slots are found in tree
    /// order.
    /// </summary>
    void Recursive(GameObject parentGameObject)
    {
        foreach (Transform t in parentGameObject.transform)
        {
            slots.Add(t.gameObject);
            Recursive(t.gameObject);
        }
    }
    void SetInfo(GameObject parentGameObject)
    {
        foreach (Transform t in parentGameObject.transform)
        {
            foreach (var item in slots)
            {
                if (item.name == t.name)
                {
                    item.transform.position = t.position;
                    item.transform.rotation = t.rotation;

                    if (item.GetComponent<SpriteRenderer>() != null && t.GetComponent<SpriteRenderer>() != null)
                    {
                        item.GetComponent<SpriteRenderer>().sortingOrder = t.GetComponent<SpriteRenderer>().sortingOrder;
                        item.GetComponent<SpriteRenderer>().sortingLayerID = t.GetComponent<SpriteRenderer>().sortingLayerID;
                        item.GetComponent<SpriteRenderer>().enabled = t.GetComponent<SpriteRenderer>().enabled;
                        item.GetComponent<SpriteRenderer>().sprite = t.GetComponent<SpriteRenderer>().sprite;
                        item.GetComponent<SpriteRenderer>().color = t.GetComponent<SpriteRenderer>().color;
                        item.gameObject.active = t.gameObject.active;
                        // Turns off the target's renderer, so only the ragdoll copy is drawn.
                        t.GetComponent<SpriteRenderer>().enabled = false;
                    }

                    slots.Remove(item);
                    // The break right after Remove keeps the foreach from going on over a modified
                    // list, which would throw.
                    break;
                }
            }
            // Recurses whether or not a match was found.
            SetInfo(t.gameObject);
        }
    }
}
