/*
 * Declares cancellable per-profile operations: a preflight check, and fetching setup prompt text.
 */
namespace ComputerUse.WindowsHost;

internal interface IAgentCommand
{
    Task<AgentPreflight> PreflightAsync(string profile, CancellationToken cancellation);
    Task<string> SetupPromptAsync(string? profile, CancellationToken cancellation);
}
