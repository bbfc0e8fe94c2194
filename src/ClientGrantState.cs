/*
 * Lists the outcomes a per-client all-apps grant can be in.
 */
namespace ComputerUse.WindowsHost;

internal enum ClientGrantState
{
    Idle,
    Pending,
    Succeeded,
    Failed,
    Missing,
    SaveFailed,
    Unconfirmed
}
