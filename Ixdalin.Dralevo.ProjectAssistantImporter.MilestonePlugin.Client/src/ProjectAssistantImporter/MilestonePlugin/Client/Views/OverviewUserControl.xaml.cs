namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views
{
	/// <summary>
	/// The importer screen: file selection, progress and status, the grid of the loaded devices and the import.
	/// </summary>
	public partial class OverviewUserControl
	{
		public OverviewUserControl()
		{
			this.InitializeComponent();
		}
	}
}
