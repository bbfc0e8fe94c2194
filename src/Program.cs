/*
 * Sets Windows Forms rendering defaults and wraps a packaged command-line tool that preflights an
 * agent profile and returns setup prompt text. Both calls check the profile name before the tool
 * runs, so a bad name never reaches its arguments. Both throw UpdateFailure("output") when the
 * tool's output is unusable. The records describe the preflight report and the content of an
 * approval prompt.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

internal static class ApplicationConfiguration {
    public static void Initialize() {
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
#if NETCOREAPP
        System.Windows.Forms.Application.SetHighDpiMode(System.Windows.Forms.HighDpiMode.SystemAware);
#endif
    }
}

namespace ComputerUse.WindowsHost {

internal static class Program
{
    /// <summary>Starts the runtime from the package root given as the first argument, then shows the settings window.</summary>
    [STAThread]
    private static void Main(string[] args)
    {
        ApplicationConfiguration.Initialize();
        using var host = new HostApplication(args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory);
        host.Start();
        System.Windows.Forms.Application.Run(new SettingsForm(host, new AgentCommand(host.Command)));
    }
}

internal sealed record AgentProfile(string Name, string State);

internal sealed record AgentHost(string State);

internal sealed record AgentPreflight(
    int SchemaVersion,
    string Version,
    string Platform,
    AgentHost Host,
    string[] Profiles,
    AgentProfile Profile);

internal sealed class AgentCommand(PackageCommand command) : IAgentCommand
{
    /// <summary>
    /// Accepts 1 to 64 ASCII letters, digits, underscores or hyphens over the whole string. The \z
    /// anchor rejects a trailing newline. For example, "work-1" passes, while "" and "a b" fail.
    /// </summary>
    internal static bool ValidProfile(string value)
        => Regex.IsMatch(
            value,
            "\\A[a-zA-Z0-9_-]{1,64}\\z",
            RegexOptions.CultureInvariant);

    public async Task<AgentPreflight> PreflightAsync(
        string profile,
        CancellationToken cancellation)
    {
        ValidateProfile(profile);
        var report = await command.RunJsonAsync<AgentPreflight>(
            ["preflight", "--profile", profile],
            cancellation);
        // Every listed profile must also pass the name rule, and the report must name exactly the
        // profile that was requested.
        var reportValid = report.SchemaVersion == 1
            && !string.IsNullOrEmpty(report.Version)
            && !string.IsNullOrEmpty(report.Platform)
            && report.Host is not null
            && !string.IsNullOrEmpty(report.Host.State)
            && report.Profiles is not null
            && !report.Profiles.Any(value => value is null || !ValidProfile(value))
            && report.Profile is not null
            && report.Profile.Name == profile;
        // Any other state, including null, falls through to the throw.
        if (reportValid && report.Profile.State is
            "missing" or "invalid" or "unverified" or "valid" or "unauthorized")
            return report;
        throw new UpdateFailure("output");
    }

    public async Task<string> SetupPromptAsync(
        string? profile,
        CancellationToken cancellation)
    {
        // A null profile asks for the general prompt, so the --profile option is left out.
        if (profile is not null) ValidateProfile(profile);
        var arguments = profile is null
            ? new[] { "skill", "prompt" }
            : new[] { "skill", "prompt", "--profile", profile };
        var standardOutput = await command.RunAsync(arguments, cancellation);
        // Output that is empty or only whitespace counts as a failure.
        if (string.IsNullOrWhiteSpace(standardOutput))
            throw new UpdateFailure("output");
        return standardOutput;
    }

    private static void ValidateProfile(string value)
    {
        if (!ValidProfile(value))
            throw new ArgumentException(
                "Invalid profile name.",
                nameof(value));
    }
}

internal sealed record ApprovalSection(
    string Title,
    string Value,
    string? Detail = null);

internal sealed record ApprovalDetails(
    string Title,
    string ClientName,
    string IdentifierLabel,
    string Identifier,
    IReadOnlyList<ApprovalSection> Sections);

}
