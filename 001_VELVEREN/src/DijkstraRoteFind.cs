/*
 * Finds a shortest route between two nodes with Dijkstra's algorithm over a square weight matrix,
 * where entry [i,j] is the cost from node i to node j. The List overload copies its input into a
 * 2D array and then follows the same steps as the array overload. Both rebuild the route from a
 * predecessor array and return node indices ordered from start to end.
 */
using System.Collections.Generic;
using UnityEngine;

public class DijkstraRoteFind
{
    /// <summary>
    /// 表，矩阵
    /// </summary>

    static int[,] Metro = new int[,] {
        {0,3,7,5,2048,2048,2048},
        {2048,0,2,2048,6,2048,2048},
        {2048,2048,0,3,3,2048,2048},
        { 2048,2048,2048,0,2,2,8},
        { 2048, 2048, 2048, 2048, 0, 2, 2 },
        { 2048, 2048, 2048, 2048, 2048, 0, 2 },
        { 2048, 2048, 2048, 2048, 2048, 2048, 0 }
    };

    /// <summary>
    /// 最小的路径
    /// </summary>
    /// <param name="list">表</param>
    /// <param name="nLength">表的长度</param>
    /// <param name="nStart">起点</param>
    /// <param name="nEnd">终点</param>
    public static int[] dijkstra(List<List<int>> list, int nLength, int nStart, int nEnd)
    {
        // The copy is list.Count square, while every loop below runs to nLength, so nLength must
        // not exceed list.Count.
        int[,] nMap = ChangeListToArray(list);
        // nEnd is reused below as the node settled in each round, so the requested end is kept
        // here for rebuilding the route.
        int nNewEnd = nEnd;//保存终点
        int[] path = new int[nLength];//保存到各节点的路径
        int[] dist = new int[nLength];//保存起点到各个节点的距离
        int[] state = new int[nLength];//state-保存节点的状态

        //将各数组赋初值
        for (int i = 0; i < nLength; i++)
        {
            // Distances start as the direct edge weights from the start node, and path[i] holds
            // each node's predecessor on its best route.
            dist[i] = nMap[nStart, i];
            path[i] = nStart;//全部赋值为起点表示到该节点的路径：起点->该节点
            state[i] = 0;//0-标志未找到最短路径
        }
        state[nStart] = 1;//将起点赋值为1表示已经找到正确找到  

        for (int i = 1; i < nLength; i++)
        {
            int mindist = DataManager.INFINITY;

            //寻找最短距离：从现在距离中找出最短距离所在的下标
            for (int j = 0; j < nLength; j++)
            {
                // Only unsettled nodes with distance strictly below DataManager.INFINITY qualify,
                // and the strict comparison lets the lowest index win a tie.
                if (state[j] == 0 && dist[j] < mindist)
                {
                    nEnd = j;
                    mindist = dist[j];//更新最短距离
                }
            }

            state[nEnd] = 1;//将该节点状态置1

            //更新起点到各节点的距离：若现在的距离大于 （现在最短距离与中间节点到其他节点距离和）的和 
            for (int j = 0; j < nLength; j++)
            {
                // Relaxation through the node just settled: if dist[3] is 5, mindist is 3 and that
                // edge costs 1, then 3+1=4 < 5, so dist[3] becomes 4 and path[3] that node.
                if (state[j] == 0 && (mindist + nMap[nEnd, j]) < dist[j])
                {
                    dist[j] = mindist + nMap[nEnd, j];
                    path[j] = nEnd;
                }
            }
        }

        string strPath = null;
        // When the end is reachable the route text starts with the end node; otherwise strPath
        // stays null and the walk starts from the end's predecessor.
        if (dist[nNewEnd] < DataManager.INFINITY)
        {
            strPath = nNewEnd + ",";
        } 
        // Walks predecessors back to the start; with start 0, end 3, path[3]=2 and path[2]=0 the
        // text becomes "3,2,0,".
        do
        {
            strPath = strPath + path[nNewEnd] + ",";
            nNewEnd = path[nNewEnd];
        } while (nNewEnd != nStart);
        
        char[] cTem = strPath.ToCharArray();
        string str = new string(cTem);
        // The trailing comma leaves an empty last piece, so only Length-1 pieces are parsed:
        // "3,2,0," gives [3,2,0], reversed to [0,2,3].
        string[] substr = str.Split(',');
        int[] arrPath = new int[substr.Length - 1];
        for (int i = 0; i < substr.Length - 1; i++)
        {
            arrPath[i] = int.Parse(substr[i]);
        }
        System.Array.Reverse(arrPath);
        return arrPath;
    }

    public static int[] dijkstra(int[,] list, int nLength, int nStart, int nEnd)
    {
        // Reads the caller's array directly; the steps below match the List overload.
        int[,] nMap = list;
        int nNewEnd = nEnd;//保存终点
        int[] path = new int[nLength];//保存到各节点的路径
        int[] dist = new int[nLength];//保存起点到各个节点的距离
        int[] state = new int[nLength];//state-保存节点的状态

        //将各数组赋初值
        for (int i = 0; i < nLength; i++)
        {
            dist[i] = nMap[nStart, i];
            path[i] = nStart;//全部赋值为起点表示到该节点的路径：起点->该节点
            state[i] = 0;//0-标志未找到最短路径
        }
        state[nStart] = 1;//将起点赋值为1表示已经找到正确找到  

        for (int i = 1; i < nLength; i++)
        {
            int mindist = DataManager.INFINITY;

            //寻找最短距离：从现在距离中找出最短距离所在的下标
            for (int j = 0; j < nLength; j++)
            {
                if (state[j] == 0 && dist[j] < mindist)
                {
                    nEnd = j;
                    mindist = dist[j];//更新最短距离
                }
            }

            state[nEnd] = 1;//将该节点状态置1

            //更新起点到各节点的距离：若现在的距离大于 （现在最短距离与中间节点到其他节点距离和）的和 
            for (int j = 0; j < nLength; j++)
            {
                if (state[j] == 0 && (mindist + nMap[nEnd, j]) < dist[j])
                {
                    dist[j] = mindist + nMap[nEnd, j];
                    path[j] = nEnd;
                }
            }
        }

        string strPath = null;
        if (dist[nNewEnd] < DataManager.INFINITY)
        {
            strPath = nNewEnd + ",";
        }
        do
        {
            strPath = strPath + path[nNewEnd] + ",";
            nNewEnd = path[nNewEnd];
        } while (nNewEnd != nStart);

        char[] cTem = strPath.ToCharArray();
        string str = new string(cTem);
        string[] substr = str.Split(',');
        int[] arrPath = new int[substr.Length - 1];
        for (int i = 0; i < substr.Length - 1; i++)
        {
            arrPath[i] = int.Parse(substr[i]);
        }
        System.Array.Reverse(arrPath);
        return arrPath;
    }

    /// <summary>
    /// Builds a Count-by-Count array, so each inner list needs at least list.Count entries or the
    /// List indexer throws.
    /// </summary>
    public static int[,] ChangeListToArray(List<List<int>> list)
    {
        int x, y;
        x = y = list.Count;
        if (x != y)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("list x must equal y!!");
        }

        int[,] array = new int[x, y];
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                array[i, j] = list[i][j];
            }
        }
        return array;
    }

    public static List<List<int>> ChangeArrayToList(int[,] array)
    {
        int x, y;
        // The side length is the square root of the element count, e.g. 49 elements give 7, so
        // only square arrays map back whole.
        x = y = (int)Mathf.Sqrt(array.Length);
        if ((array.Length / x) != y)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError("array x must equal y!!");
        }
        List<List<int>> list = new List<List<int>>();
        for (int i = 0; i < x; i++)
        {
            List<int> l = new List<int>();
            for (int j = 0; j < y; j++)
            {
                l.Add(array[i,j]);
            }
            list.Add(l);
        }
        return list;
    }
}
