/// <summary>
/// Enemy type that adds nothing to EnemyBase beyond a parameterless constructor.
/// </summary>
public class IrritabilityZombie : EnemyBase
{
    public IrritabilityZombie() { }

}
