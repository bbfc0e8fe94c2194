/*
 * Tests the profile check and setup prompt through the packaged tool: the stand-in's answers, the
 * name rule, and the tool's failures.
 */
using Xunit;

namespace ComputerUse.WindowsHost.Tests;

public sealed class AgentCommandTests
{
    /// <summary>
    /// Shared agent whose package root is StandIn.Root.
    /// </summary>
    private static readonly AgentCommand StandInAgent = new(new PackageCommand(StandIn.Root));

    [Fact]
    public async Task PreflightReportsTheProfilesAndTheirState()
    {
        var report = await StandInAgent.PreflightAsync("work", CancellationToken.None);
        Assert.Equal(["spare", "work"], report.Profiles);
        Assert.Equal("valid", report.Profile.State);
        // Each known profile reports its own state, and an unknown name reads as missing rather
        // than throwing.
        Assert.Equal("invalid", (await StandInAgent.PreflightAsync("spare", CancellationToken.None)).Profile.State);
        Assert.Equal("missing", (await StandInAgent.PreflightAsync("nobody", CancellationToken.None)).Profile.State);
    }

    [Fact]
    public async Task SetupPromptReturnsTheToolsTextForTheProfile()
        => Assert.Contains("work", await StandInAgent.SetupPromptAsync("work", CancellationToken.None));

    [Fact]
    public async Task ABadNameThrowsBeforeTheToolRuns()
    {
        // The temp folder holds no tool, so getting ArgumentException rather than UpdateFailure
        // shows that the name check comes first.
        var agent = new AgentCommand(new PackageCommand(Path.GetTempPath()));
        await Assert.ThrowsAsync<ArgumentException>(() => agent.PreflightAsync("a b", CancellationToken.None));
        // A name with a space and an empty name are both refused, for the prompt as well as the
        // check.
        await Assert.ThrowsAsync<ArgumentException>(() => agent.SetupPromptAsync("", CancellationToken.None));
    }

    /// <summary>
    /// Blank output maps to output; a non-zero exit and a missing tool both map to launch.
    /// </summary>
    [Theory]
    [InlineData("echo ' '", "output")]
    [InlineData("echo text; exit 3", "launch")]
    [InlineData(null, "launch")]
    public async Task TheToolsFailuresThrowUpdateFailure(string? script, string code)
    {
        var agent = new AgentCommand(new PackageCommand(script is null ? Path.GetTempPath() : StandIn.Tool(script)));
        // The failure code travels as the exception message.
        Assert.Equal(code, (await Assert.ThrowsAsync<UpdateFailure>(() => agent.PreflightAsync("work", CancellationToken.None))).Message);
        Assert.Equal(code, (await Assert.ThrowsAsync<UpdateFailure>(() => agent.SetupPromptAsync("work", CancellationToken.None))).Message);
    }
}
