/*
 * Spawns particle effect objects and starts them through their ParticlesBase component, from a
 * singleton that other code reaches via Instance. CreateParticleAtPos picks one of three effects
 * from prefabs assigned in the inspector, by name. The other Create methods load a prefab by the
 * caller's name from the Particles folder under Resources, usually one of the static name strings.
 * Each creator positions the new instance and parents it under this manager or under a
 * caller-given transform, then sets its duration and plays it. Instance only works after Awake or
 * Init has run.
 */
using UnityEngine;

public class ParticlesManager : MonoBehaviour
{
    /// <summary>
    /// BloodParName, BGBloodName and DustParName must match the case labels in CreateParticleAtPos.
    /// If one changes without the other, that call logs a warning and returns null.
    /// </summary>
    public static string BloodParName = "BloodPar";
    public static int BloodParTotalIndex = 4;
    public static string BGBloodName = "BGBlood";
    public static int BGBloodTotalIndex = 8;
    public static string DustParName = "DustPar";

    [HideInInspector]
    public static string BloodLaserMid = "BloodLaserMid";
    [HideInInspector]
    public static string BloodSmall = "BloodSmall";
    [HideInInspector]
    public static string BloodHeadSmall = "BloodHeadSmall";
    [HideInInspector]
    public static string BloodLaser = "BloodLaser";
    [HideInInspector]
    public static string BloodLaserMid2 = "BloodLaserMid2";
    [HideInInspector]
    public static string Blood = "Blood";
    [HideInInspector]
    public static string BloodBig = "BloodBig";
    [HideInInspector]
    public static string BloodAround = "BloodAround";
    [HideInInspector]
    public static string BloodBigAround = "BloodBigAround";
    [HideInInspector]
    public static string BloodHeadshot = "BloodHeadshot";


    [HideInInspector]
    public static string DustCloudWood = "DustCloudWood";

    [HideInInspector]
    public static string MetalLight = "MetalLight";
    [HideInInspector]
    public static string MetalLightH = "BulletImpact";

    [HideInInspector]
    public static string BulletRicochet = "BulletRicochet";

    [HideInInspector]
    public static string WoodHit = "WoodHit";
    [HideInInspector]
    public static string SmallWoodHit = "SmallWoodHit";
    [HideInInspector]
    public static string FloorHit = "FloorHit";
    [HideInInspector]
    public static string PlaneHit = "BulletImpact";
    [HideInInspector]
    public static string GlassHit = "GlassHit";

    public GameObject BloodPar;
    public GameObject BGBlood;
    public GameObject DustPar;

    private static ParticlesManager _Instance;
    private string ParticalRootPath = string.Empty;

    [HideInInspector]
    public static string Dankong = "Dankong";
    [HideInInspector]
    public static string Burning = "Burning";
    [HideInInspector]
    public static string GreenGasExplore = "GreenGasExplore";
    [HideInInspector]
    public static string ExplosionBody = "ExplosionBody";

    [HideInInspector]
    public static string Stone = "Stone";

    //Guided Missile    
    [HideInInspector]
    public static string MissileHit = "ExplosionMushroom";
    [HideInInspector]
    public static string MissileBreak = "GuidedMissileBreaks";

    /// <summary>
    /// Logs an error and returns null rather than creating an instance, so callers that run before
    /// this component's Awake get null.
    /// </summary>
    public static ParticlesManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                Debug.LogError("ParticlesManager havent init!!");
                return null;
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Public, so it can be called before Awake. Each call overwrites the singleton, so Instance
    /// returns the last ParticlesManager to initialize.
    /// </summary>
    public void Init()
    {
        _Instance = this;
    }

    /// <summary>
    /// Only the three inspector prefabs are accepted, and index goes to PlayByIndex. Unlike the
    /// Resources-based methods, no AutoDestoryPar fallback is added here, so these prefabs must
    /// already carry a ParticlesBase.
    /// </summary>
    public GameObject CreateParticleAtPos(string name, Vector3 pos, Transform target, int index, float duration, bool needFollow = false)
    {

        GameObject particle = null;
        switch (name)
        {
            case "BloodPar":
                particle = Instantiate(BloodPar);
                break;
            case "BGBlood":
                particle = Instantiate(BGBlood);
                break;
            case "DustPar":
                particle = Instantiate(DustPar);
                break;
            default:
                OBTETIA.Util.OBTETIA_Debug.LogWarning("cant find particle named :" + name);
                break;
        }
        // An unknown name falls through the switch with particle still null, and that null is
        // returned to the caller.
        if (particle == null)
        {
            return particle;
        }
        // With needFollow the effect moves with target. SetParent keeps world position, so setting
        // the world position afterwards gives the same result either way.
        if (!needFollow)
        {
            particle.transform.SetParent(this.transform);
        }
        else
        {
            particle.transform.SetParent(target);
        }
        particle.transform.position = pos;
        ParticlesBase tmpScript = particle.GetComponent<ParticlesBase>();
        tmpScript.SetDuration(duration);
        tmpScript.PlayByIndex(index);
        return particle;
    }

    public GameObject CreateParticleAtPosOffset(string name, Vector3 pos, Transform target, float duration, bool needFollow = false, float offset = -0.0001f, bool needFlip = false)
    {

        GameObject particle = Instantiate(Resources.Load("Particles/" + name)) as GameObject;
        // The prefab's own rotation decides the facing. A y rotation within one degree of 90 gets
        // 180 added to x. A y rotation within one degree of 0 has z turned by 180 minus the
        // ParticleSystem shape arc, e.g. z 0 with arc 90 becomes z 90. That second branch needs a
        // ParticleSystem on the root. needFlip skips both changes and keeps the prefab rotation.
        if (!needFlip)
        {
            if (Mathf.Abs(particle.transform.eulerAngles.y - 90) < 1f)
            {   //component y to left
                particle.transform.eulerAngles = new Vector3(particle.transform.eulerAngles.x + 180, particle.transform.eulerAngles.y, particle.transform.eulerAngles.z);

            }
            else if (Mathf.Abs(particle.transform.eulerAngles.y) < 1f)
            {  //component y to right
                particle.transform.eulerAngles = new Vector3(particle.transform.eulerAngles.x, particle.transform.eulerAngles.y, particle.transform.eulerAngles.z + 180 - particle.GetComponent<ParticleSystem>().shape.arc);
            }
        }
        // The offset moves the effect along z only, by -0.0001 by default; x and y stay exactly at
        // pos.
        particle.transform.position = pos + new Vector3(0, 0, offset);
        if (!needFollow)
        {
            particle.transform.SetParent(this.transform);
        }
        else
        {
            particle.transform.SetParent(target);
        }
        ParticlesBase tmpScript = particle.GetComponent<ParticlesBase>();
        // A prefab without a ParticlesBase gets an AutoDestoryPar added, so every returned effect
        // has a script to set its duration and play it.
        if (tmpScript == null)
            tmpScript = particle.AddComponent<AutoDestoryPar>();
        tmpScript.SetDuration(duration);
        tmpScript.PlayByIndex();
        return particle;
    }

    public GameObject CreateParticle(string name, Vector3 pos, float duration)
    {

        // Same load, fallback and play steps as CreateParticleAtPosOffset, but the effect always
        // goes under this manager, with no rotation change or z offset.
        GameObject particle = Instantiate(Resources.Load("Particles/" + name)) as GameObject;
        particle.transform.position = pos;

        particle.transform.SetParent(this.transform);

        ParticlesBase tmpScript = particle.GetComponent<ParticlesBase>();
        if (tmpScript == null)
            tmpScript = particle.AddComponent<AutoDestoryPar>();
        tmpScript.SetDuration(duration);
        tmpScript.PlayByIndex();
        return particle;
    }

    /// <summary>
    /// 产生的粒子跟随生成源sortingOrder
    /// </summary>
    /// <param name="name">Particle path.</param>
    /// <param name="pos">Pos.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="followPoint">Follow point.</param>
    /// <param name="needFollow">If set to <c>true</c> need follow.</param>
    public GameObject CreateParticleWithChangeOrder(string name, Vector3 pos, GameObject target, float duration, Transform followPoint = null, bool needFollow = false)
    {
        // target is used only to read a sorting order, and followPoint only as the parent when
        // needFollow is set. A null followPoint with needFollow leaves the effect at the scene
        // root.
        GameObject particle = Instantiate(Resources.Load("Particles/" + name)) as GameObject;
        particle.transform.position = pos;
        if (needFollow == false)
        {
            particle.transform.SetParent(this.transform);
        }
        else
        {
            particle.transform.SetParent(followPoint);
        }
        ParticlesBase tmpScript = particle.GetComponent<ParticlesBase>();
        if (tmpScript == null)
            tmpScript = particle.AddComponent<AutoDestoryPar>();
        tmpScript.SetDuration(duration);
        tmpScript.PlayByIndex();
        int sortingOrder;
        // The order is read from a SpriteRenderer first, then from a SceneObjectBase, then from
        // any Renderer. target must have one of these, or the last GetComponent returns null and
        // reading its order throws.
        if (target.GetComponent<SpriteRenderer>() == null)
        {
            if (target.GetComponent<SceneObjectBase>() != null)
            {
                sortingOrder = target.GetComponent<SceneObjectBase>().sortingOrder;
            }
            else
            {
                sortingOrder = target.GetComponent<Renderer>().sortingOrder;
            }
        }
        else
        {
            sortingOrder = target.GetComponent<SpriteRenderer>().sortingOrder;
        }
        SetOrderInSort(particle, sortingOrder);
        return particle;
    }

    private void SetOrderInSort(GameObject go, int sortingOrder)
    {
        // Each ParticleSystemRenderer in the effect's hierarchy gets the source order plus one, so
        // a source at order 5 gives particles at order 6, drawn after it.
        ParticleSystemRenderer[] renders = go.GetComponentsInChildren<ParticleSystemRenderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].sortingOrder = sortingOrder + 1;
        }
    }

}
