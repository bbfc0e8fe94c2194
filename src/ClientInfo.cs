/*
 * Describes one client as the runtime reports it: its profiles and the access it holds.
 */
namespace ComputerUse.WindowsHost;

internal sealed record ClientInfo(
    string Id,
    string Name,
    IReadOnlyList<string>? Profiles,
    bool AllApps,
    IReadOnlyList<string> AppIds,
    bool Browser,
    bool Foreground);
