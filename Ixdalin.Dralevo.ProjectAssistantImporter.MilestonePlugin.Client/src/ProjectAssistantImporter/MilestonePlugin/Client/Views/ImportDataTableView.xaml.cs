namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views
{
	/// <summary>
	/// The grid of the loaded devices: filters, grouping, the values compared with the system's, and
	/// the action or recording server set for the selected rows.
	/// </summary>
	public partial class ImportDataTableView
	{
		public ImportDataTableView()
		{
			this.InitializeComponent();
		}
	}
}
