using System.ComponentModel;
using Ixdalin.Dralevo.CameraConfiguration.Ui.Views;
using Microsoft.Extensions.Logging;
using System.Windows.Forms.Integration;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.WebApp;

partial class WebAppUserControl
{
    private IContainer? components = null;

    private void InitializeComponent()
    {
        this.webViewHost = new WebViewHost();
        SuspendLayout();

        var elementHost = new ElementHost
        {
            Name = "elementHost",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Child = webViewHost
        };
        this.Controls.Add(elementHost);

        ResumeLayout();
    }

    #region Generated code

    internal WebViewHost webViewHost;

    #endregion
}
