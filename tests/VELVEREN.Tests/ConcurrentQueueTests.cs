/*
 * Checks the game's own ConcurrentQueue, reached through the extern alias rather than the
 * framework's. Items come out first-in first-out, and an empty TryDequeue gives false with item
 * reset to 0.
 */
extern alias game;
using Xunit;
using Queue = game::System.Collections.Concurrent.ConcurrentQueue<int>;

public class ConcurrentQueueTests
{
    [Fact]
    public void DequeuesInOrderThenReportsEmpty()
    {
        Queue queue = new Queue();
        queue.Enqueue(1);
        queue.Enqueue(2);
        int item;
        Assert.True(queue.TryDequeue(out item));
        Assert.Equal(1, item);
        Assert.True(queue.TryDequeue(out item));
        Assert.Equal(2, item);
        Assert.False(queue.TryDequeue(out item));
        Assert.Equal(0, item);
        Assert.True(queue.IsEmpty);
    }
}
