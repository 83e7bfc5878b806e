/*
 * Checks the shortest-route finder on a cost matrix where No means there is no edge.
 */
using System.Collections.Generic;
using Xunit;

[Collection("Engine")]
public class RouteFindTests
{
    static readonly int No = DataManager.INFINITY;

    [Fact]
    public void ShortestPathAndUnreachableEnd()
    {
        List<List<int>> map = new List<List<int>>
        {
            new List<int> { 0, 1, 5, 10, No },
            new List<int> { No, 0, No, 1, No },
            new List<int> { No, No, 0, 1, No },
            new List<int> { No, No, No, 0, No },
            new List<int> { No, No, No, No, 0 },
        };
        // Through node 1 the route costs 1 + 1 = 2, which beats 5 + 1 through node 2 and the
        // direct 10.
        Assert.Equal(new[] { 0, 1, 3 }, DijkstraRoteFind.dijkstra(map, 5, 0, 3));
        Assert.Equal(new[] { 0 }, DijkstraRoteFind.dijkstra(map, 5, 0, 4));
    }
}
