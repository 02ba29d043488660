/*
 * Shows a set of firmware configuration web pages for the associated item as tabs in the
 * administration client. At construction, one tab is built for each page setup the current user
 * has rights for, and each tab holds a WebView host inside a WinForms ElementHost. A single shared
 * view model carries the credentials, certificate settings and target address. On load and on
 * every tab change, NavigateToPage binds that view model to the selected tab's view only and
 * navigates to that page's address.
 */
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Translation;
using Ixdalin.Dralevo.CameraConfiguration.Ui.Views;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs
{
	internal sealed class AdminTabUserControl : TabUserControl
	{
		private readonly ILogger logger;
		private readonly ICredentialService credentialService;
		private readonly Item associatedItem;
		private readonly WebViewHostViewModel webViewHostViewModel;
		private readonly ReadOnlyCollection<FirmwarePageSetup> webPageNavigation;

		public AdminTabUserControl(
			ILogger<AdminTabUserControl> logger,
			ICredentialService credentialService,
			Item associatedItem,
			WebViewHostViewModel webViewHost,
			ReadOnlyCollection<FirmwarePageSetup> webPageNavigation) : base()
		{
			this.logger = logger;
			this.credentialService = credentialService;
			this.associatedItem = associatedItem;
			this.webViewHostViewModel = webViewHost;
			this.webPageNavigation = webPageNavigation;

			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Credentials are looked up by the item's object id and kind, and are set on the
			// shared view model before the first navigation.
			var credentials = credentialService.GetCredential(associatedItem.FQID.ObjectId, associatedItem.FQID.Kind);
			webViewHostViewModel.Credentials = credentials;
			webViewHostViewModel.ClearPage();
			// SelectedIndexChanged fires only when the index changes, so if it is already 0 no
			// event is raised and the first page is loaded by the explicit call below.
			tabControl.SelectTab(0);
			NavigateToPage(tabControl);
			base.OnLoad(e);
		}

		private bool HasPermission(UserRights securityAction)
		{
			return PermissionHelper.HasPermission(DummyItemManager.NodeId, securityAction.ToString(), logger);
		}

		private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (sender is System.Windows.Forms.TabControl tabControl)
			{
				webViewHostViewModel.ClearPage();
				NavigateToPage(tabControl);
			}
		}

		private void NavigateToPage(System.Windows.Forms.TabControl tabControl)
		{
			var config = this.associatedItem.GetHardwareConfigItem();
			if (config == null)
			{
				logger.LogError("Could not find hardware config item for {Item}", associatedItem);
				throw new InvalidOperationException("Could not find hardware config item for the selected tab");
			}

			/* Workaround to clear the content of the views that are not currently used.
			 * This way, the focused element is cleared and the HTML is released from memory.
			 */
			foreach (var page in this.tabControl.Controls.OfType<System.Windows.Forms.TabPage>())
			{
				// Relies on the layout built in InitializeComponent, where each page's first
				// control is an ElementHost whose child is the web view.
				var webView = (page.Controls[0] as System.Windows.Forms.Integration.ElementHost)?.Child as System.Windows.Controls.UserControl;
				if (webView == null)
				{
					throw new InvalidOperationException("Could not find WebViewHost in the selected tab");
				}

				// Only the selected tab keeps the shared view model, and clearing the others drops
				// their content.
				if (page == tabControl.SelectedTab)
				{
					webView.DataContext = webViewHostViewModel;
				}
				else
				{
					webView.DataContext = null;
				}
			}
			// Tabs are named by PageIdentifier, so this finds the page setup the selected tab was
			// built from.
			var pageInfo = webPageNavigation.FirstOrDefault(p => tabControl.SelectedTab.Name == p.PageIdentifier);

			if (pageInfo == null)
			{
				throw new InvalidOperationException("Could not find page info for given tab");
			}
			var httpsSettings = config.GetHttpsSettings();

			webViewHostViewModel.CertificateCheckSettings = httpsSettings;
			var address = new Uri(config.GetHttpsAddress(), pageInfo.PageExtension);
			webViewHostViewModel.OpModeWarning = Strings.PluginDefinition_OpMode_Warning;
			// If an element with id content-container exists, the script sets its overflow to auto
			// and returns true; otherwise it returns false.
			webViewHostViewModel.CustomJavaScript =
				"\r\n            (function() {                \r\n" +
				"                const contentContainer = document.getElementById('content-container');\r\n" +
				"                if (contentContainer) {\r\n" +
				"                    contentContainer.style.overflow = 'auto';\r\n" +
				"                    return true;\r\n" +
				"                }\r\n" +
				"                \r\n" +
				"                return false;\r\n" +
				"            })();\r\n        ";
			webViewHostViewModel.Navigate(address);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Pages whose AccessRight the user lacks get no tab, so the tab order follows
		/// webPageNavigation with those pages skipped.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Name = "tabControl";
			this.tabControl.Parent = this;
			this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;

			foreach (var configPage in webPageNavigation)
			{
				if (!HasPermission(configPage.AccessRight))
				{
					continue;
				}

				var tabPage = new System.Windows.Forms.TabPage { Text = configPage.PageLabel, Name = configPage.PageIdentifier };
				var elementHost = new System.Windows.Forms.Integration.ElementHost()
				{
					Name = "elementHost_" + configPage.PageIdentifier,
					Dock = System.Windows.Forms.DockStyle.Fill,
					Child = new WebViewHost()
				};

				tabPage.Controls.Add(elementHost);
				tabControl.Controls.Add(tabPage);
			}

			this.tabControl.SelectedIndexChanged += new EventHandler(this.TabControl_SelectedIndexChanged);
			// 
			// WebViewAdminTabUserControl
			// 
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Name = "WebViewAdminTabUserControl";
			this.Padding = new System.Windows.Forms.Padding(5, 5, 5, 10);
			this.Controls.Add(this.tabControl);
			this.tabControl.ResumeLayout();
			this.ResumeLayout();
		}

		internal System.Windows.Forms.TabControl tabControl;
	}
}
