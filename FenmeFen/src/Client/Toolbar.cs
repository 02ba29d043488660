/*
 * Holds two static helpers: GetThisFilePath returns the path of the calling source file, which the
 * language fills in at the call site, and GetTranslation looks up a resource name for the current
 * thread's UI culture.
 */
using VideoOS.Platform.UI;
using VideoOS.Platform.Client;
using VideoOS.Platform;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using FenmeFen.Background;
using FenmeFen.Properties;
using VideoOS.ConfigurationAPI;
using static FenmeFen.BCA_Definition;
using FenmeFen.Translation;
using System.Text;

namespace FenmeFen.Client
{
    class Toolbar
    {

        private static string GetThisFilePath([CallerFilePath] string path = null)
        { return path; }

        internal static string GetTranslation(string resourceName)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // A new ResourceManager is created on every call; GetString returns null when the name
            // is found neither in that culture nor in its fallbacks.
            ResourceManager res = new ResourceManager("FenmeFen.Resources.BIT_OptionsUserControl", Assembly.GetExecutingAssembly());
            return res.GetString(resourceName, culture);
        }
    }
}
