/*
 * Helpers for Milestone server tasks. WaitForTaskCompletion polls a task every 100 ms until it
 * leaves the Executing and Pending states. It sends TaskStop when cancelled and TaskCleanup after
 * a normal finish. GetPropertyOrThrow reads a named property and throws if it is null.
 * ServerTaskProperties exposes property names for callers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.Common.Exceptions;
using VideoOS.Platform.ConfigurationItems;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;

internal static class ServerTaskExtension
{
    private static class ServerMethods
    {
        public const string TaskStop = "TaskStop";
        public const string TaskCleanup = "TaskCleanup";
    }

    public static class ServerTaskProperties
    {
        public const string HardwareDriverPath = "HardwareDriverPath";
        public const string HardwareAddress = "HardwareAddress";
        public const string HardwareScanValidated = "HardwareScanValidated";
        public const string MacAddress = "MacAddress";
        public const string Password = "Password";
    }

    public static async Task<ServerTask> WaitForTaskCompletion(this ServerTask serverTask, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        // An InvokeResult already in Success state is returned as-is, with no refresh, polling or
        // cleanup.
        if (serverTask.ItemType == "InvokeResult" && serverTask.State == StateEnum.Success)
        {
            return serverTask;
        }

        // The type checks below run on the refreshed state. An InvokeInfo item, or any type other
        // than "Task", throws ArgumentException.
        serverTask.UpdateState();

        if (serverTask.ItemType == "InvokeInfo")
        {
            throw new ArgumentException("some properties are missing in serverTask");
        }

        if (serverTask.ItemType != "Task")
        {
            throw new ArgumentException("itemType is not a Task");
        }

        try
        {
            // There is no timeout. The loop ends only on a state other than Executing or Pending,
            // or on cancellation, and the final state is returned unchecked, so callers must
            // inspect State.
            while (serverTask.State == StateEnum.Executing || serverTask.State == StateEnum.Pending)
            {
#pragma warning disable CA2007 // Do not directly await a Task
                // On cancellation, Task.Delay throws TaskCanceledException, an
                // OperationCanceledException, which the catch below handles.
                await Task.Delay(100, ct).ConfigureAwait(false);
#pragma warning restore CA2007 // Do not directly await a Task
                ct.ThrowIfCancellationRequested();
                serverTask.UpdateState();
            }
        }
        catch (OperationCanceledException)
        {
            // Stops the server-side task before rethrowing. TaskCleanup is not sent on this path.
            // Cancellation caught at the very first check throws without TaskStop.
            serverTask.ExecuteMethod(ServerMethods.TaskStop);
            throw;
        }

        serverTask.ExecuteMethod(ServerMethods.TaskCleanup);
        return serverTask;
    }

    public static string GetPropertyOrThrow(this ServerTask serverTask, string name)
    {
        // Only null is rejected, so an empty string is returned normally.
        var value = serverTask.GetProperty(name);
        if (value == null)
        {
            throw new ArgumentException("Property " + name + " is missing in serverTask");
        }

        return value;
    }
}
