/*
 * Reports a packaged tool call that failed, named by a short code such as "launch" or "output".
 */
namespace ComputerUse.WindowsHost;

internal sealed class UpdateFailure(string code) : Exception(code);
