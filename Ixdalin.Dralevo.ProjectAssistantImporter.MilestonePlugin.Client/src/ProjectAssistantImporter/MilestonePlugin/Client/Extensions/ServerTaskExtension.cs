using System;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Platform.ConfigurationItems;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Extensions
{
    internal static class ServerTaskExtension
    {

        /// <summary>
        /// Return the <see cref="ServerTask"/> after it is no longer Running.
        /// </summary>
        /// <param name="serverTask">The <see cref="ServerTask"/> to wait for.</param>
        /// <returns>The <see cref="ServerTask"/> containing the result data, after it is no longer Running.</returns>
        /// <exception cref="System.ArgumentException"></exception>
        public static async Task<ServerTask> WaitForTaskCompletion(this ServerTask serverTask, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();
            // An InvokeResult already in Error is returned before UpdateState, so the caller can
            // read its error data as it is.
            if (serverTask.ItemType == "InvokeResult" && serverTask.State == StateEnum.Error)
            {
                return serverTask;
            }
            serverTask.UpdateState();
            // The ItemType checks come after UpdateState, so the type that is tested is the one
            // the server reported after the refresh.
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
                // Idle and InProgress count as still running; any other state ends the loop. The
                // server is polled every 100 ms until then.
                while (serverTask.State == StateEnum.Idle || serverTask.State == StateEnum.InProgress)
                {
                    await Task.Delay(100, ct).ConfigureAwait(false);

                    ct.ThrowIfCancellationRequested();

                    serverTask.UpdateState();
                }
            }
            catch (OperationCanceledException)
            {
                // On cancellation the server task is stopped before the exception is rethrown, so
                // it doesn't keep running unattended. No cleanup is done on this path.
                serverTask.ExecuteMethod(ServerMethods.TaskStop);
                throw;
            }

            // TaskCleanup could only be executed after the task is complete, otherwise - an exception will occur.
            serverTask.ExecuteMethod(ServerMethods.TaskCleanup);

            return serverTask;
        }

        public static string GetPropertyOrThrow(this ServerTask serverTask, string name)
        {
            // A null return means the property is missing; an empty string is passed back
            // unchanged.
            var propertyValue = serverTask.GetProperty(name);
            if (propertyValue == null)
            {
                throw new ArgumentException($"Property {name} is missing in serverTask");
            }
            return propertyValue;
        }



        private static class ServerMethods
        {
            public const string TaskStop = "TaskStop";
            public const string TaskCleanup = "TaskCleanup";
        }

        // For some reason these properties are specified as strings in VideoOS_SDK_Manual.html "ServerTask Properties"
        // But sometimes we find the value 'HardwarePath' defined in the enum "ServerTaskProperty" 
        public static class ServerTaskProperties
        {
            #region ServerTaskProperty.AddHardware

            public const string HardwareDriverPath = "HardwareDriverPath";

            public const string HardwareAddress = "HardwareAddress";

            // Mandatory. Used to validate the user has access to the specified username and password,
            // provided in HardwareUserName and HardwarePassword.
            public const string HardwareScanValidated = "HardwareScanValidated";

            // Only used on some hardware
            public const string MacAddress = "MacAddress";

            public const string Password = "Password";
            #endregion
        }


    }
}
