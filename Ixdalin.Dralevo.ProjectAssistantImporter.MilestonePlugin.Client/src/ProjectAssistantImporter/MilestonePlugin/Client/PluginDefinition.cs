/*
 * Registers the importer plugin with the VideoOS platform. Init builds the dependency injection
 * container behind the static ServiceProvider. In the Smart Client only, Init also adds one item
 * node with an ImporterItemManager and a single security action. That manager resolves its view
 * model from ServiceProvider, so Init must run before its control is built. Close disposes the
 * manager and the container, and ServiceProvider throws again until the next Init.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using Ixdalin.Dralevo.CommonMilestone.Extensions;
using Ixdalin.Dralevo.CommonMilestone.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;
using Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Services;
using Ixdalin.Dralevo.Wpf.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client
{
	public sealed class PluginDefinition : VideoOS.Platform.PluginDefinition, IDisposable
	{
		/// <summary>
		/// Built once per instance by rendering a geometry from a WPF resource dictionary at size
		/// 16.
		/// </summary>
		public override Image? Icon { get; } = GetIxdalinIcon();

		public override List<ItemNode> ItemNodes { get; } = new List<ItemNode>();

		private ImporterItemManager? importerItemManager;

		private static IServiceProvider? serviceProvider;
		public static IServiceProvider ServiceProvider
		{
			get
			{
				// Init sets this first and Close clears it, so any access before Init or after Close throws.
				if (serviceProvider == null)
				{
					throw new InvalidOperationException("ServiceProvider accessed before it was initialized");
				}

				return serviceProvider;
			}
			private set => serviceProvider = value;
		}

		public override Guid Id => PluginGuid;


		public override string Name => Strings.PluginDefinition_ListElement_ProductName;

		public override string VersionString
		{
			get
			{
				// Build metadata after the last '+' is cut off, so "1.2.3+abc" gives "1.2.3", and
				// a version without '+' is returned whole.
				string? version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
				int index = version.LastIndexOf('+');
				if (index != -1)
				{
					return version.Substring(0, index);
				}

				return version;
			}
		}

		public override string Manufacturer => Ixdalin.Dralevo.Common.Strings.CompanyName;

		public override Guid SharedNodeId => Ixdalin.Dralevo.CommonMilestone.Guids.IxdalinSharedNodeId;

		public override AdminPlacementHint AdminPlacementHint => AdminPlacementHint.None;

		public static Guid PluginGuid => new Guid("541a82e7-1c6a-4a63-a004-4e6a6f554f4b");

		public static Guid ItemIxdalinProjectAssistantImporterKind => new Guid("F13A5F46-5949-47F5-9D81-3A39766F18D5");

		public override void Init()
		{
			// The provider is built before the environment check, so it exists in every
			// environment, not just the Smart Client.
			ServiceProvider = ConfigureServiceProvider();

			EnvironmentType environment = EnvironmentManager.Instance.EnvironmentType;

			// only the Smart Client is supported
			if (environment != EnvironmentType.SmartClient)
			{
				return;
			}

			// Invisible workaround to be able to put the permissions somewhere that can be set in smart client
			importerItemManager = new ImporterItemManager();

		    // This item node is the only place the action is attached, which lets its permission
		    // be set.
		    SecurityAction securityAction = new SecurityAction("BOSCHPAIMPORT", "Ixdalin PA Import");

			// Name and Icon serve as both names and both icons; the node has ItemsAllowed.None,
			// the importer manager, the one security action and the Options placement.
			ItemNode importerItemNode = new ItemNode(
				ItemIxdalinProjectAssistantImporterKind,
				Guid.Empty,
				Name,
				Icon,
				Name,
				Icon,
				Category.Text,
				true,
				ItemsAllowed.None,
				importerItemManager,
				null,
				new List<SecurityAction>(1) { securityAction },
				null,
				null,
				PlacementHint.Options);

			ItemNodes.Add(importerItemNode);
		}

		public override void Close()
		{
			// Disposing happens before the base close, so the manager and provider are released
			// while the platform still treats the plugin as open.
			Dispose();

			base.Close();
		}

		/// <summary>
		/// The item manager and the service provider (with its logging providers) are disposed; the
		/// next Init builds a new provider.
		/// </summary>
		public void Dispose()
		{
			// The field is not cleared, but ImporterItemManager.Dispose nulls its own fields, so a
			// second call finds nothing left in it to dispose.
			importerItemManager?.Dispose();
			(serviceProvider as IDisposable)?.Dispose();
			// After this, the ServiceProvider getter throws until Init assigns a new provider.
			serviceProvider = null;
		}

		private static ServiceProvider ConfigureServiceProvider()
		{
			ServiceCollection services = new ServiceCollection();

			// Add logging
			services.AddLogging(logging =>
			{
				// Trace lets every level through to the Debug and Milestone providers; the
				// platform's debug logging is switched on while logging is registered.
				logging.SetMinimumLevel(LogLevel.Trace);
				logging.AddDebug();
				logging.AddMilestone();

				EnvironmentManager.Instance.DebugLoggingEnabled = true;
			});

			services.AddServices();
			services.AddViewModels();

			return services.BuildServiceProvider();
		}

		private static Image GetIxdalinIcon()
		{
			// The namespace of Theme serves as the assembly name in the pack URI.
			Uri uri = new Uri($"pack://application:,,,/{typeof(Ixdalin.Dralevo.Wpf.Theme).Namespace};component/Src/Styles/Assets/IxdalinIcons.xaml", UriKind.Absolute);
			return ((System.Windows.Media.Geometry)new System.Windows.ResourceDictionary
			{
				Source = uri
			}["ixdalin_anchor"]).ToImage(16);
		}
	}
}
