/*
 * Defines what the settings window reads and drives. Service, pipe, HTTP and client state are
 * exposed as properties. Pause, emergency stop, restart, revoke, HTTP toggling and app grants are
 * exposed as tasks.
 */
using System.IO.Pipes;

namespace ComputerUse.WindowsHost;

/// <summary>Window-facing coordination seam.</summary>
internal interface ISettingsHost
{
    string ServiceStatus { get; }
    bool IsRunning { get; }
    bool IsPaused { get; }
    bool IsBusy { get; }
    string PipeName { get; }
    IReadOnlyList<ClientInfo> Clients { get; }
    bool HttpEnabled { get; }
    string HttpStatus { get; }
    string PackageRoot { get; }
    UpdateService Updates { get; }
    Task TogglePauseAsync();
    Task EmergencyStopAsync();
    Task RestartServicesAsync();
    Task RevokeAsync(string clientId);
    /// <summary>
    /// Reports per-client grant progress using the ClientGrantState values declared in
    /// ClientGrantState.cs.
    /// </summary>
    ClientGrantState GrantState(string clientId);
    long GrantRevision { get; }
    Task GrantAllAppsAsync(string clientId, long revision);
    Task SetHttpAsync(bool enabled);
}
