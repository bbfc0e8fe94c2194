/*
 * Holds update-check preferences: enabled flag (default on), last check time, skipped version.
 */
namespace ComputerUse.WindowsHost;
internal sealed class HostSettings
{
    public bool AutomaticUpdateChecks{get;set;}=true;
    public DateTimeOffset? LastUpdateCheck{get;set;}
    public string? SkippedVersion{get;set;}
}
