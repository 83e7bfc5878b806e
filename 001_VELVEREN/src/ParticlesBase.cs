using UnityEngine;

/// <summary>
/// a particle effect with variants (child objects); the played variant is shown and the effect is destroyed after its duration
/// </summary>
public class ParticlesBase : MonoBehaviour
{
    public GameObject[] Variants;

    protected float duration;

    public void SetDuration(float seconds)
    {
        duration = seconds;
    }

    public virtual void PlayByIndex(int index = 0)
    {
        for (int i = 0; i < Variants.Length; i++)
        {
            Variants[i].SetActive(i == index);
        }
        Destroy(gameObject, duration);
    }
}
