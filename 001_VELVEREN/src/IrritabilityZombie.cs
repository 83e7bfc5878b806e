using AW.Protobuf;

using UnityEngine;

public class IrritabilityZombie : EnemyBase
{
    public IrritabilityZombie() { }

}
