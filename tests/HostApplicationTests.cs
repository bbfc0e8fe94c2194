/*
 * Tests the host against the stand-in runtime: start, status commands, grants, revoke, HTTP and faults.
 */
using Xunit;

namespace ComputerUse.WindowsHost.Tests;

public sealed class HostApplicationTests
{
    [Fact]
    public void StartsReadyWithTheSeedClients()
    {
        using var host = StandIn.StartHost(out _);
        Assert.Equal(L10n.T(Msg.StatusReady), host.ServiceStatus);
        Assert.StartsWith("computer-use-", host.PipeName);
        Assert.Equal(3, host.Clients.Count);
        Assert.Equal(["work"], host.Clients.Single(client => client.Id == StandIn.Restricted).Profiles);
    }

    [Fact]
    public async Task PauseEmergencyStopAndRestartChangeTheStatus()
    {
        using var host = StandIn.StartHost(out _);
        await host.TogglePauseAsync();
        // Commands only take effect once the runtime answers, so each check polls.
        StandIn.Until(() => host.ServiceStatus == L10n.T(Msg.StatusPaused) && host.IsPaused);
        await host.TogglePauseAsync();
        StandIn.Until(() => host.ServiceStatus == L10n.T(Msg.StatusReady) && !host.IsPaused);
        await host.EmergencyStopAsync();
        // An emergency stop also reports paused.
        StandIn.Until(() => host.ServiceStatus == L10n.T(Msg.StatusEmergencyStopped) && host.IsPaused);
        var wasBusy = false;
        // Subscribed before the restart: SetStatus raises Changed with IsBusy true before the
        // worker starts.
        host.Changed += (_, _) => wasBusy |= host.IsBusy;
        await host.RestartServicesAsync();
        Assert.True(wasBusy);
        StandIn.Until(() => host.ServiceStatus == L10n.T(Msg.StatusReady) && !host.IsPaused && !host.IsBusy);
    }

    [Fact]
    public void AMissingToolFailsToStartAndABadLineFaultsTheRuntime()
    {
        // The temp folder has no tool, so Start fails synchronously and no reader runs.
        using var missing = new HostApplication(Path.GetTempPath());
        missing.Start();
        Assert.Equal(L10n.T(Msg.StatusStartFailed), missing.ServiceStatus);
        // The tool writes a byte that is not valid UTF-8 and keeps running, so the fault comes
        // from the reader, not from an exit.
        using var bad = new HostApplication(StandIn.Tool("printf '\\377\\n'; sleep 30"));
        bad.Start();
        StandIn.Until(() => bad.ServiceStatus == L10n.T(Msg.StatusRuntimeFault));
        Assert.False(bad.IsRunning);
    }

    [Fact]
    public async Task AGrantOnTheCurrentRevisionSucceedsAndIsSaved()
    {
        using var host = StandIn.StartHost(out var clientsFile);
        // The revision is current and the client exists, so the grant is sent as Pending.
        await host.GrantAllAppsAsync(StandIn.Restricted, host.GrantRevision);
        StandIn.Until(() => host.GrantState(StandIn.Restricted) == ClientGrantState.Succeeded);
        var client = host.Clients.Single(value => value.Id == StandIn.Restricted);
        Assert.True(client.AllApps && client.Foreground);
        // The granted scope is also written to the clients file.
        Assert.Contains(PackageCommand.Parse<ClientInfo[]>(File.ReadAllText(clientsFile))!, value => value.Id == StandIn.Restricted && value.AllApps);
    }

    [Fact]
    public async Task AStaleRevisionOrAGoneClientSendsNoGrant()
    {
        using var host = StandIn.StartHost(out var clientsFile);
        var seed = File.ReadAllText(clientsFile);
        // An old revision gives Unconfirmed and an unknown id gives Missing; neither writes
        // anything.
        await host.GrantAllAppsAsync(StandIn.Restricted, host.GrantRevision - 1);
        await host.GrantAllAppsAsync("gone", host.GrantRevision);
        // The pause gives the runtime a round trip before the file is compared with the seed.
        await host.TogglePauseAsync();
        StandIn.Until(() => host.IsPaused);
        Assert.Equal(ClientGrantState.Unconfirmed, host.GrantState(StandIn.Restricted));
        Assert.Equal(ClientGrantState.Missing, host.GrantState("gone"));
        Assert.Equal(seed, File.ReadAllText(clientsFile));
    }

    [Fact]
    public async Task RevokeDropsTheClientAndMovesTheRevision()
    {
        using var host = StandIn.StartHost(out _);
        var revision = host.GrantRevision;
        await host.RevokeAsync(StandIn.BrowserOnly);
        StandIn.Until(() => host.Clients.Count == 2);
        Assert.DoesNotContain(host.Clients, client => client.Id == StandIn.BrowserOnly);
        // Dropping a client changes the clients array, which moves the revision.
        Assert.True(host.GrantRevision > revision);
    }

    [Fact]
    public async Task HttpOnShowsTheReportedAddressAndOffClearsIt()
    {
        using var host = StandIn.StartHost(out _);
        await host.SetHttpAsync(true);
        StandIn.Until(() => host.HttpEnabled);
        // While HTTP is on, the runtime reports a loopback address with a port.
        Assert.Matches("^http://127\\.0\\.0\\.1:[0-9]+$", host.HttpStatus);
        await host.SetHttpAsync(false);
        StandIn.Until(() => !host.HttpEnabled);
        Assert.Equal("", host.HttpStatus);
    }
}
