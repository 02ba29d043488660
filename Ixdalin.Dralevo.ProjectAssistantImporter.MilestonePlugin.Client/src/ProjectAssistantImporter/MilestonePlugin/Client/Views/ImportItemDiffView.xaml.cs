namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views
{
	/// <summary>
	/// A row's values from the project file beside the system's.
	/// </summary>
	public partial class ImportItemDiffView
	{
		public ImportItemDiffView()
		{
			this.InitializeComponent();
		}
	}
}
