namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views
{
	/// <summary>
	/// Progress bar, time left, cancel button and the messages of the running load or import.
	/// </summary>
	public partial class ProgressAndStatusView
	{
		public ProgressAndStatusView()
		{
			this.InitializeComponent();
		}
	}
}
