/*
 * Keeps registered obstacles in a list so they can be found by ID.
 */
using System.Collections.Generic;

/// <summary>
/// 障碍物管理: 障碍物登记后可按ID查找 (回放时恢复血量)
/// </summary>
public class ObsManager : UnityAllScenesSingleton<ObsManager>
{
    private List<SimpleObs> obsList = new List<SimpleObs>();

    public void Add(SimpleObs obs)
    {
        obsList.Add(obs);
    }

    public SimpleObs FindobsByID(int id)
    {
        foreach (SimpleObs obs in obsList)
        {
            // A linear search that returns the first live match; destroyed entries are skipped,
            // and null means no match.
            if (obs != null && obs.ID == id)
            {
                return obs;
            }
        }
        return null;
    }
}
