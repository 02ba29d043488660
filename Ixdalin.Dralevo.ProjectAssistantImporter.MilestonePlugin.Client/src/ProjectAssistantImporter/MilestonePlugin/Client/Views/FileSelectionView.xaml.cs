using System.Windows;
using System.Windows.Controls;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Views
{
	/// <summary>
	/// Picks the project file (dialog, typed path or a recently opened one), takes its password and loads it.
	/// </summary>
	public partial class FileSelectionView
	{
		public FileSelectionView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// A PasswordBox cannot be bound, so its text is handed to the view model here.
		/// </summary>
		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			if (this.DataContext is FileSelectionViewModel viewModel)
			{
				viewModel.ProjectPassword = ((PasswordBox)sender).Password;
			}
		}
	}
}
