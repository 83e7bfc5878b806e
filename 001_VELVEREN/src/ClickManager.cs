/// <summary>
/// Counts ClickCountAdd calls within a frame. LateUpdate resets the count after Unity's Update
/// pass, and GetClickCount reports zero whenever the global manager is replaying.
/// </summary>
public class ClickManager: UnityAllScenesSingleton< ClickManager>
{
   
  

    private int ClickCount;

    
    


    public override void Awake()
    {
        base.Awake();

     
    }
    

    void LateUpdate()
    {
        ClickCount = 0;

    }




    public void ClickCountAdd()
    {
        ClickCount++;
    }

    public int GetClickCount()
    {
        if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
            return 0;
        else
            return ClickCount;
    }
   

   
}
