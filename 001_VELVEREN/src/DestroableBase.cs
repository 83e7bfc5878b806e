/*
 * Base for hittable scenery whose GetHit does nothing unless overridden.
 */
using UnityEngine;



public class DestroableBase : MonoBehaviour {

    protected bool _hasActive;

    public virtual void GetHit(Vector3 shootPoint ,Vector3 direction ,float power=1)
    {

    }
}
