// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): changes the password the site keeps for a hardware.
using System.Net;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    public class ChangePasswordHardwareServerTask
    {
        private readonly Item _hardware;

        internal ChangePasswordHardwareServerTask(Item hardware)
        {
            _hardware = hardware;
        }

        public SecureString SecurePassword { get; set; }

        /// <summary>The stand-in never changes the device itself.</summary>
        public bool UpdatePasswordOnDevice { get; set; }

        public ServerTask ExecuteDefault()
        {
            return new ServerTask(task =>
            {
                _hardware.Properties["Password"] = new NetworkCredential(string.Empty, SecurePassword).Password ?? "";
                return null;
            });
        }
    }
}
