// Stand-in for the host SDK (VideoOS.Platform): the environment of the plug-in, its log and
// its message routing. A message goes to every receiver registered for its message id whose
// filter either names no destination or names the message's destination.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    public class EnvironmentManager
    {
        public static EnvironmentManager Instance { get; } = new EnvironmentManager();

        private readonly List<Registration> _receivers = new List<Registration>();

        public EnvironmentType EnvironmentType { get; set; } = EnvironmentType.SmartClient;

        /// <summary>The site the user is logged in to.</summary>
        public FQID CurrentSite { get; set; }

        public bool SmartClientInOfflineMode { get; set; }

        public void Log(bool isError, string source, string message)
        {
            Trace.WriteLine((isError ? "ERROR " : "") + source + ": " + message);
        }

        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter)
        {
            var registration = new Registration { Receiver = receiver, Filter = filter };
            lock (_receivers) { _receivers.Add(registration); }
            return registration;
        }

        public void UnRegisterReceiver(object registration)
        {
            lock (_receivers) { _receivers.Remove(registration as Registration); }
        }

        /// <summary>Delivers the message to its receivers before it returns.</summary>
        public void SendMessage(Message message, FQID destination = null, FQID sender = null)
        {
            Registration[] targets;
            lock (_receivers)
            {
                targets = _receivers.Where(r => r.Filter.Matches(message, destination)).ToArray();
            }
            foreach (var target in targets)
            {
                try
                {
                    target.Receiver(message, destination, sender);
                }
                catch (Exception ex)
                {
                    Log(true, "EnvironmentManager", message.MessageId + ": " + ex);
                }
            }
        }

        /// <summary>Delivered as <see cref="SendMessage"/>: this stand-in has no message thread.</summary>
        public void PostMessage(Message message, FQID destination = null, FQID sender = null)
        {
            SendMessage(message, destination, sender);
        }

        /// <summary>Whether the host writes the plug-ins' debug messages to its log.</summary>
        public bool DebugLoggingEnabled { get; set; }

        /// <summary>The site that holds the site-wide configuration (device groups).</summary>
        public FQID MasterSite { get; set; }

        public class ItemFindResult
        {
        }

        private class Registration
        {
            public MessageReceiver Receiver;
            public MessageIdFilter Filter;
        }

        /// <summary>The host program's product name.</summary>
        public string EnvironmentProduct { get; set; } = "Smart Client";

        /// <summary>Shows an unexpected error to the user; the stand-in logs it.</summary>
        public void ExceptionDialog(string source, Exception exception)
        {
            Log(true, source, exception.ToString());
        }
    }
}
