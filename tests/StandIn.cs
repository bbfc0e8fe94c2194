/*
 * Runs the host against the stand-in tool in stubs/, each time over a fresh copy of its seed clients.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ComputerUse.WindowsHost.Tests;

internal static class StandIn
{
    internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
    internal const string Restricted = "7f3a9c21-5b8e-4d10-9a2f-1c6e8b4d0a11";
    internal const string BrowserOnly = "b2e84f07-3d61-4c9a-8e55-0f7a2d9c6b34";

    private static readonly BlockingCollection<Action> WindowWork = StartWindowThread();

    private static BlockingCollection<Action> StartWindowThread()
    {
        var work = new BlockingCollection<Action>();
        new Thread(() => { foreach (var item in work.GetConsumingEnumerable()) item(); }) { IsBackground = true }.Start();
        return work;
    }

    /// <summary>
    /// Runs window code on one thread for the whole run, as the program has one UI thread: Mono
    /// posts every window continuation to the thread that made the first control.
    /// </summary>
    internal static void OnWindowThread(Action body)
    {
        var done = new TaskCompletionSource<bool>();
        WindowWork.Add(() =>
        {
            try { body(); done.SetResult(true); }
            catch (Exception failure) { done.SetException(failure); }
        });
        done.Task.GetAwaiter().GetResult();
    }

    internal static HostApplication StartHost(out string clientsFile)
    {
        clientsFile = Path.GetTempFileName();
        File.Copy(Path.Combine(Root, "clients.json"), clientsFile, overwrite: true);
        Environment.SetEnvironmentVariable("COMPUTER_USE_CLIENTS", clientsFile);
        var host = new HostApplication(Root);
        host.Start();
        Until(() => host.IsRunning && host.ServiceStatus == L10n.T(Msg.StatusReady));
        return host;
    }

    /// <summary>Waits up to ten seconds for the condition, pumping window messages meanwhile.</summary>
    internal static void Until(Func<bool> condition)
        => Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return condition(); }, 10000));

    /// <summary>A package root whose tool is the given shell script.</summary>
    internal static string Tool(string script)
    {
        var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        var tool = Path.Combine(root, "computer-use");
        File.WriteAllText(tool, "#!/bin/sh\n" + script + "\n");
        Process.Start("chmod", "+x " + tool)!.WaitForExit();
        return root;
    }
}
