/*
 * Round-trips a mixed-script string through GZip and BZip2. Decompressing a stream of the wrong
 * format gives null rather than an exception. Also checks StreamUtils' buffer-size and
 * end-of-stream rules.
 */
using System;
using System.IO;
using System.Text;
using VELVEREN.Util;
using Xunit;

public class CompressionTests
{
    const string Text = "僵尸 zombies, zombies, zombies: VELVEREN";

    [Fact]
    public void GZipRoundTripAndBadInput()
    {
        Assert.Equal(Text, GZip.Decompress(GZip.Compress(Text)));
        // Plain Base64 of UTF-8 text is not a gzip stream, so Decompress returns null instead of
        // throwing.
        Assert.Null(GZip.Decompress(Convert.ToBase64String(Encoding.UTF8.GetBytes(Text))));
    }

    [Fact]
    public void BZip2RoundTripAndBadInput()
    {
        Assert.Equal(Text, BZip2.Decompress(BZip2.Compress(Text)));
        Assert.Null(BZip2.Decompress(Convert.ToBase64String(Encoding.UTF8.GetBytes(Text))));
    }

    [Fact]
    public void StreamUtilsCopyAndReadFully()
    {
        byte[] data = new byte[1000];
        new Random(1).NextBytes(data);
        MemoryStream dest = new MemoryStream();
        StreamUtils.Copy(new MemoryStream(data), dest, new byte[128]);
        Assert.Equal(data, dest.ToArray());
        // A 128-byte buffer passes but a 127-byte one is refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => StreamUtils.Copy(new MemoryStream(data), dest, new byte[127]));

        // Three bytes cannot fill a four-byte buffer, so ReadFully throws instead of returning
        // short.
        Assert.Throws<EndOfStreamException>(() => StreamUtils.ReadFully(new MemoryStream(new byte[3]), new byte[4]));
    }
}
