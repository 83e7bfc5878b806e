/*
 * InitView fills every Lines entry with LineCount clones of ItemPrefab and records them in Items,
 * so PerPageItemCount is the total created.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectView : MenuViewBase
{
    public GameObject ItemPrefab;
    public GameObject BackButton;
    public GameObject NextPageButton;
    public GameObject PrevPageButton;
    [HideInInspector]
    public List<GameObject> Items;

    public GameObject[] Lines;

    public int PerPageItemCount {
        get { return this.Items.Count; }
    }

    public override void InitView()
    {
        for (int j = 0; j < this.Lines.Length; j++)
        {
            for (int i = 0; i < UnityAllScenesSingleton<GameDataManager>.Instance.LineCount; i++)
            {
                GameObject item = Instantiate(ItemPrefab);
                item.transform.SetParent(this.Lines[j].transform);
                // Names run from "0" upward in creation order: 3 lines of 4 give "0" to "11".
                item.name = this.Items.Count.ToString();
                // SetParent keeps world scale by default, hence the reset.
                item.transform.localScale = new Vector3(1,1,1);
                this.Items.Add(item);
            }
        }

    }
}
