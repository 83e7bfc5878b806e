/// <summary>
/// Relays by-name callbacks to the owning boss; nothing in this class calls these private methods.
/// The attack starts pass Missile, Shoot or FallBomb to Attack, and the matching end methods pass
/// the same type to SkillEnd. DecouplePrimary does nothing; only DecouplePrimaryEnd reaches the
/// owner.
/// </summary>
public class SperryBallTurretBossListener : AnimatorListener<SperryBallTurretBoss> {

    private void StartOver(){
        owner.StartOver();
    }

    private void MissileAttack() {
        owner.Attack(SperryBallTurretBossAttackType.Missile);
    }

    private void ShootAttack(){
        owner.Attack(SperryBallTurretBossAttackType.Shoot);
    }

    private void Unflash(){
        owner.Unflash();
    }
    private void FallBombAttack(){
        owner.Attack(SperryBallTurretBossAttackType.FallBomb);
    }
    private void PlayMoveSound(){
        owner.PlayMoveSound();
    }

    private void FallSkillEnd(){
        owner.SkillEnd(SperryBallTurretBossAttackType.FallBomb);
    }
    private void MissileEnd(){
        owner.SkillEnd(SperryBallTurretBossAttackType.Missile);
    }
    private void ShootEnd(){
        owner.SkillEnd(SperryBallTurretBossAttackType.Shoot);
    }

    private void StartFall(){
        owner.StartFall();
    }

    private void DecouplePrimary(){
    }
    private void DecouplePrimaryEnd(){
        owner.DecouplePrimaryEnd();
    }
}
