/*
 * Names the update service the settings host exposes; nothing calls a member of it yet.
 */
namespace ComputerUse.WindowsHost;

internal sealed class UpdateService;
