/*
 * Runs the packaged runtime (serve --pipe) and keeps what it reports. Commands go to its standard
 * input and events come from its standard output, one JSON object a line, read through a
 * BoundedLineReader; a bad line or an exit ends the connection with a runtime fault. Changed is
 * raised, on any thread, whenever something the window shows may have changed.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text.Json;

namespace ComputerUse.WindowsHost;

internal sealed class HostApplication : ISettingsHost, IDisposable
{
    /// <summary>
    /// One line may carry at most 1 &lt;&lt; 20 = 1,048,576 bytes.
    /// </summary>
    private const int MaxLineBytes = 1 << 20;
    /// <summary>
    /// Written both by Handle on the output reader's thread and by whoever calls GrantAllAppsAsync,
    /// hence the concurrent map.
    /// </summary>
    private readonly ConcurrentDictionary<string, ClientGrantState> _grants = new();
    /// <summary>
    /// Serialises writes so lines sent from different threads never interleave on standard input.
    /// </summary>
    private readonly object _inputLock = new();
    private Process? _process;
    private Msg _status = Msg.StatusStarting;
    /// <summary>
    /// Raw text of the last clients array; only a change to it reparses Clients and moves
    /// GrantRevision.
    /// </summary>
    private string? _clientsJson;
    private string? _http;

    internal HostApplication(string packageRoot)
    {
        PackageRoot = packageRoot;
        Command = new PackageCommand(packageRoot);
    }

    internal event EventHandler? Changed;
    internal PackageCommand Command { get; }
    public string ServiceStatus => L10n.T(_status);
    public bool IsRunning { get; private set; }
    public bool IsPaused { get; private set; }
    public bool IsBusy => _status == Msg.StatusRestarting;
    /// <summary>
    /// Chosen once per host, so a restart reuses the same pipe name.
    /// </summary>
    public string PipeName { get; } = "computer-use-" + Guid.NewGuid().ToString("N");
    public IReadOnlyList<ClientInfo> Clients { get; private set; } = [];
    public bool HttpEnabled => _http is not null;
    public string HttpStatus => _http ?? "";
    public string PackageRoot { get; }
    public UpdateService Updates { get; } = new();
    public long GrantRevision { get; private set; }

    /// <summary>The first 8 characters of a client id, or the whole id when it is shorter.</summary>
    internal static string ShortId(string id) => id.Length > 8 ? id.Substring(0, 8) : id;

    internal void Start()
    {
        SetStatus(Msg.StatusStarting);
        try { _process = Command.Start(["serve", "--pipe", PipeName], redirectInput: true); }
        catch (UpdateFailure) { SetStatus(Msg.StatusStartFailed); return; }
        // Not awaited; the reader catches its own failures.
        _ = ReadAsync(_process);
    }

    public Task TogglePauseAsync() => Send(new { command = IsPaused ? "resume" : "pause" });

    public Task EmergencyStopAsync() => Send(new { command = "stop" });

    /// <summary>
    /// Restarting is set before the worker runs, so Changed fires with IsBusy true; Start then sets
    /// Starting, which ends the busy state.
    /// </summary>
    public Task RestartServicesAsync()
    {
        SetStatus(Msg.StatusRestarting);
        return Task.Run(() => { Stop(); Start(); });
    }

    public Task RevokeAsync(string clientId) => Send(new { command = "revoke", client = clientId });

    public Task SetHttpAsync(bool enabled) => Send(new { command = "http", enabled });

    public ClientGrantState GrantState(string clientId)
        => _grants.TryGetValue(clientId, out var state) ? state : ClientGrantState.Idle;

    /// <summary>Sends the grant only while the revision read before asking is still current.</summary>
    public Task GrantAllAppsAsync(string clientId, long revision)
    {
        // Missing is checked first. Example: revision 3 is read, a changed state event bumps it to
        // 4, and the confirmed grant becomes Unconfirmed without a write.
        var state = !Clients.Any(client => client.Id == clientId) ? ClientGrantState.Missing
            : revision != GrantRevision ? ClientGrantState.Unconfirmed
            : ClientGrantState.Pending;
        _grants[clientId] = state;
        // A grant that cannot be written is marked Failed at once rather than left Pending.
        if (state == ClientGrantState.Pending && !Write(new { command = "grant", client = clientId }))
            _grants[clientId] = ClientGrantState.Failed;
        Changed?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }

    public void Dispose() => Stop();

    private Task Send(object command)
    {
        Write(command);
        return Task.CompletedTask;
    }

    private bool Write(object command)
    {
        // The compact serializer output holds no raw newline, so the appended byte 10 ends exactly
        // one line.
        var line = JsonSerializer.SerializeToUtf8Bytes(command).Concat(new byte[] { 10 }).ToArray();
        lock (_inputLock)
        {
            try
            {
                if (_process is null) return false;
                var input = _process.StandardInput.BaseStream;
                input.Write(line, 0, line.Length);
                input.Flush();
                return true;
            }
            catch (Exception ex) when (ex is IOException or InvalidOperationException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Reads until the stream ends, when ReadAsync returns null.
    /// </summary>
    private async Task ReadAsync(Process process)
    {
        var reader = new BoundedLineReader(process.StandardOutput.BaseStream, MaxLineBytes);
        try
        {
            while (await reader.ReadAsync(CancellationToken.None) is { } line)
                Handle(line);
        }
        catch (Exception)
        {
            // A line over the limit, an incomplete line, bad UTF-8 or bad JSON ends the connection.
        }
        // After a restart or Dispose the field holds another process or null, so this old reader
        // quits without stopping the new runtime or reporting a fault.
        if (_process != process) return;
        Stop();
        SetStatus(Msg.StatusRuntimeFault);
    }

    private void Handle(string line)
    {
        // A missing property or a wrong value type throws here and ends the read loop just as bad
        // JSON does.
        using var json = JsonDocument.Parse(line);
        var root = json.RootElement;
        // Events other than state and grant are ignored.
        switch (root.GetProperty("event").GetString())
        {
            case "state":
                var clients = root.GetProperty("clients").GetRawText();
                if (clients != _clientsJson)
                {
                    Clients = PackageCommand.Parse<ClientInfo[]>(clients)!;
                    _clientsJson = clients;
                    GrantRevision++;
                }
                // A JSON null reads as null here, which turns HttpEnabled off.
                _http = root.GetProperty("http").GetString();
                IsPaused = root.GetProperty("paused").GetBoolean();
                // IsRunning only becomes true on the first state event, not when the process
                // starts.
                IsRunning = true;
                // Stopped wins over paused.
                SetStatus(root.GetProperty("stopped").GetBoolean() ? Msg.StatusEmergencyStopped
                    : IsPaused ? Msg.StatusPaused : Msg.StatusReady);
                break;
            case "grant":
                // Any result other than the two known ones counts as Failed.
                _grants[root.GetProperty("client").GetString()!] = root.GetProperty("result").GetString() switch
                {
                    "granted" => ClientGrantState.Succeeded,
                    "save-failed" => ClientGrantState.SaveFailed,
                    _ => ClientGrantState.Failed
                };
                Changed?.Invoke(this, EventArgs.Empty);
                break;
        }
    }

    private void SetStatus(Msg status)
    {
        _status = status;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    private void Stop()
    {
        var process = _process;
        // Clearing the field first makes Write return false and tells the old reader that its
        // process is no longer current.
        _process = null;
        IsRunning = false;
        if (process is null) return;
        // Kill and the wait can throw on a process that has already exited; those errors are
        // ignored.
        try { process.Kill(); process.WaitForExit(); }
        catch (Exception ex) when (ex is InvalidOperationException or System.ComponentModel.Win32Exception) { }
        process.Dispose();
    }
}
