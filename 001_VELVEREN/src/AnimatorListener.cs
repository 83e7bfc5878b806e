using UnityEngine;

/// <summary>
/// put on a child object (animator, collider) to hand its events to the owner
/// </summary>
public class AnimatorListener<T> : MonoBehaviour
{
    protected T owner;

    public void SetOwner(T owner)
    {
        this.owner = owner;
    }

    public T GetOwner()
    {
        return owner;
    }
}
