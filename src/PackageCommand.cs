/*
 * Runs the packaged tool computer-use from the package root. RunAsync returns its standard output,
 * RunJsonAsync parses that output as JSON with web defaults. A tool that cannot start or exits
 * non-zero throws UpdateFailure("launch"); unusable output throws UpdateFailure("output").
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Text.Json;

namespace ComputerUse.WindowsHost;

internal sealed class PackageCommand(string packageRoot)
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    internal static T? Parse<T>(string json) => JsonSerializer.Deserialize<T>(json, Json);

    /// <summary>Starts the tool with its output redirected, and its input too when asked.</summary>
    internal Process Start(string[] arguments, bool redirectInput = false)
    {
        var tool = Path.Combine(packageRoot, Environment.OSVersion.Platform == PlatformID.Win32NT ? "computer-use.exe" : "computer-use");
        var info = new ProcessStartInfo(tool, string.Join(" ", arguments.Select(value => "\"" + value + "\"")))
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardInput = redirectInput,
            RedirectStandardOutput = true,
            StandardOutputEncoding = new UTF8Encoding(false),
        };
        try { return Process.Start(info)!; }
        catch (Win32Exception) { throw new UpdateFailure("launch"); }
    }

    internal async Task<string> RunAsync(string[] arguments, CancellationToken cancellation)
    {
        using var process = Start(arguments);
        using (cancellation.Register(() => { try { process.Kill(); } catch (InvalidOperationException) { } }))
        {
            var output = await process.StandardOutput.ReadToEndAsync();
            process.WaitForExit();
            cancellation.ThrowIfCancellationRequested();
            if (process.ExitCode != 0) throw new UpdateFailure("launch");
            return output;
        }
    }

    internal async Task<T> RunJsonAsync<T>(string[] arguments, CancellationToken cancellation)
    {
        var output = await RunAsync(arguments, cancellation);
        try { return Parse<T>(output) ?? throw new UpdateFailure("output"); }
        catch (JsonException) { throw new UpdateFailure("output"); }
    }
}
