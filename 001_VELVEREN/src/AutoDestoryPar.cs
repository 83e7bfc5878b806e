/// <summary>
/// added to a particle prefab that has no ParticlesBase: it plays on its own and is destroyed after the duration
/// </summary>
public class AutoDestoryPar : ParticlesBase
{
    public override void PlayByIndex(int index = 0)
    {
        Destroy(gameObject, duration);
    }
}
