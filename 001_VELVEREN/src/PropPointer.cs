using UnityEngine;

/// <summary>
/// an anchor of the level with an ID (registered with PropManager); its prop is the PropBase under it
/// </summary>
public class PropPointer : MonoBehaviour
{
    public int ID;
    public bool UseSecondPoint;
    public int ChangeWhenPointDeath;
    public Transform SecondPoint;

    public PropBase GetProp
    {
        get { return GetComponentInChildren<PropBase>(); }
    }

    void Awake()
    {
        PropManager.Instance.AddPropPoint(this, ID);
    }
}
