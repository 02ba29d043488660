using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client
{
	/// <summary>
	/// The item node's WinForms control: it hosts the WPF importer screen, whose DataContext the
	/// item manager sets to the ImporterViewModel.
	/// </summary>
	internal sealed class OverviewUserControlHoster : ItemNodeUserControl
	{
		public OverviewUserControlHoster()
		{
			this.OverviewUserControlelement = new OverviewUserControl();
			this.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = this.OverviewUserControlelement });
		}

		public OverviewUserControl OverviewUserControlelement { get; }
	}
}
