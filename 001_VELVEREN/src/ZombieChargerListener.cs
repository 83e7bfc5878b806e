/*
 * Once armed by SetActive, the first trigger contact with a layer-21 object that has a
 * SurvivorHitListener in its parents passes that listener to the owning charger and shakes once.
 * Other contacts leave it armed.
 */
using UnityEngine;

public class ZombieChargerListener : AnimatorListener<ZombieCharger> {
    private bool active = false;

    public void SetActive() {
        active = true;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (!active)
            return;
        int coliLayer = collision.gameObject.layer;

        if (coliLayer == 21)
        {
            if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null)
            {
                return;
            }
            // Cleared first, so each arming delivers at most one hit.
            active=false;
            ChargerHitGet(collision.gameObject.GetComponentInParent<SurvivorHitListener>());
            VibrationDemo.Instance.ShakeOneTime(1.5f);
        }
    }

    public void ChargerHitGet(SurvivorHitListener shl) {
        owner.ChargerHitGet(shl);
    }

    private void KickHitEnd()
    {
        owner.KickHitEnd();
    }
    private void HitEnd()
    {
        owner.HitEnd();
    }
}
