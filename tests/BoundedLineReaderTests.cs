/*
 * Tests the IPC line reader: lines split across reads, the rest kept, and each way a line ends the connection.
 */
using System.Text;
using Xunit;

namespace ComputerUse.WindowsHost.Tests;

public sealed class BoundedLineReaderTests
{
    /// <summary>Hands out at most three bytes a read.</summary>
    private sealed class Trickle(byte[] data) : MemoryStream(data)
    {
        /// <summary>
        /// Three bytes a read split the lines and the two-byte UTF-8 é across reads.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 3));
    }

    [Fact]
    public async Task ReadsLinesSplitAcrossReadsAndKeepsTheRest()
    {
        var reader = new BoundedLineReader(new Trickle(Encoding.UTF8.GetBytes("a\nbcdé\n\n")), 16);
        Assert.Equal("a", await reader.ReadAsync(CancellationToken.None));
        Assert.Equal("bcdé", await reader.ReadAsync(CancellationToken.None));
        // An empty line comes back as an empty string; null only marks the end of the stream.
        Assert.Equal("", await reader.ReadAsync(CancellationToken.None));
        Assert.Null(await reader.ReadAsync(CancellationToken.None));
    }

    /// <summary>
    /// With a limit of 4: a line longer than the limit, eight bytes that never end, two bytes with
    /// no newline before the end, and a byte that is not valid UTF-8.
    /// </summary>
    [Theory]
    [InlineData(new byte[] { 97, 98, 99, 100, 101, 10 })]
    [InlineData(new byte[] { 97, 98, 99, 100, 101, 102, 103, 104 })]
    [InlineData(new byte[] { 97, 98 })]
    [InlineData(new byte[] { 0xFF, 10 })]
    public async Task EndsTheConnectionOnALineOverTheLimitAnIncompleteLineOrBadUtf8(byte[] data)
    {
        var reader = new BoundedLineReader(new Trickle(data), 4);
        var failure = await Record.ExceptionAsync(() => reader.ReadAsync(CancellationToken.None));
        // Either exception ends the connection in HostApplication's read loop.
        Assert.True(failure is IOException or DecoderFallbackException, failure?.ToString());
    }
}
