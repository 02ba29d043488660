using System;
using System.ComponentModel;
using System.Windows;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;
using Ixdalin.Dralevo.Wpf;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client
{
	/// <summary>
	/// Invisible item manager to be the minimun item manager required to be able to add security actions
	/// </summary>
	internal sealed class ImporterItemManager : ItemManager, IDisposable
	{
		private OverviewUserControlHoster? overviewControl;
		private ImporterViewModel? viewModel;
		private static bool dictionariesMerged;

		public ImporterItemManager()
		{
		}

		public override System.Windows.Forms.UserControl GenerateDetailUserControl()
		{
			return GenerateOverviewUserControl();
		}

		/// <summary>
		/// Built once and cached until ReleaseUserControl; the view model is only created on the
		/// first call after a release, the theme dictionaries on the first call of all.
		/// </summary>
		public override ItemNodeUserControl GenerateOverviewUserControl()
		{
			if (overviewControl == null)
			{
                // These dictionaries are added at the first build only; later rebuilds after a
                // release find them still merged.
                if (!dictionariesMerged)
                {
                    Application.Current.Resources.MergedDictionaries.Add(new ThemesDictionary { Theme = new Theme(ThemeType.Dark, ThemeColor.Default) });
                    Application.Current.Resources.MergedDictionaries.Add(new ControlsDictionary());
                    dictionariesMerged = true;
                }

                viewModel = PluginDefinition.ServiceProvider.GetRequiredService<ImporterViewModel>();
				viewModel.ImportingDone += ViewModel_ImportingDone;

                overviewControl = new OverviewUserControlHoster();
				overviewControl.OverviewUserControlelement.DataContext = viewModel;
			}

			return overviewControl;
		}

		private void ViewModel_ImportingDone(object? sender, EventArgs e)
		{
			// refresh view
			Configuration.Instance.RefreshConfiguration(Kind.Hardware);
			// Hardware is refreshed before cameras and metadata.
			Configuration.Instance.RefreshConfiguration(Kind.Camera);
			Configuration.Instance.RefreshConfiguration(Kind.Metadata);

			// SendKeys needs the UI thread; Invoke blocks until the key press has been sent.
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					// Simulated F5 makes the client reload its view; a Win32Exception from a
					// failed send is swallowed so the import still ends quietly.
					System.Windows.Forms.SendKeys.Send("{F5}");
				} catch (Win32Exception) { }
			});
		}

		/// <summary>
		/// Releasing disposes the cached control and view model, so the next request builds new
		/// ones.
		/// </summary>
		public override void ReleaseUserControl()
		{
			Dispose();
		}

		public void Dispose()
		{
			overviewControl?.Dispose();
			overviewControl = null;

			viewModel?.Dispose();
			viewModel = null;
		}
	}
}
