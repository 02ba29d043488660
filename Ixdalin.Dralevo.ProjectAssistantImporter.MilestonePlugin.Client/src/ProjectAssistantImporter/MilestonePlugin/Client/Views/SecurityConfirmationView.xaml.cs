namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views
{
	/// <summary>
	/// The notice before loading a project without a valid digital signature.
	/// </summary>
	public partial class SecurityConfirmationView
	{
		public SecurityConfirmationView()
		{
			this.InitializeComponent();
		}
	}
}
