/*
 * Checks that GetAudioByIndex picks a numbered variant of a base sound name: it clamps an index
 * past the last variant, and an unknown name gives an empty string.
 */
using Xunit;

[Collection("Engine")]
public class AudioNameTests
{
    [Fact]
    public void GetAudioByIndex()
    {
        Assert.Equal("Glass_BeHit2", AudioName.GetAudioByIndex(AudioName.GlassBeHit, 2));
        Assert.Contains(AudioName.GetAudioByIndex(AudioName.GlassBeHit), new[] { "Glass_BeHit1", "Glass_BeHit2", "Glass_BeHit3" });
        Assert.Equal("Glass_BeHit3", AudioName.GetAudioByIndex(AudioName.GlassBeHit, 9));
        Assert.Equal(string.Empty, AudioName.GetAudioByIndex("NoSuchSound", 1));
    }
}
