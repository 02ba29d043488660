#nullable enable

using Ixdalin.Dralevo.PluginUpdateRecommender;
using System.Collections.Generic;

namespace Ixdalin.Dralevo.UpdateChecker.Common.Models
{
    public record InstalledData
    {
        /// <summary>
        /// Stores the collections as given, without copying or null checks, so later changes by the
        /// caller are visible here.
        /// </summary>
        public InstalledData(NameVersionPair InstalledPackage, ICollection<Error> Errors, IDictionary<string, string> LoadedPlugins)
        {
            this.InstalledPackage = InstalledPackage;
            this.Errors = Errors;
            this.LoadedPlugins = LoadedPlugins;
        }

        /// <summary>
        /// The installed RCP.
        /// </summary>
        public NameVersionPair InstalledPackage { get; init; }

        /// <summary>
        /// Potential errors that occured during installed check.
        /// </summary>
        public ICollection<Error> Errors { get; init; }

        /// <summary>
        /// The loaded plugins, that are installed in addition.
        /// </summary>
        public IDictionary<string, string> LoadedPlugins { get; init; }

        /// <summary>
        /// Enables positional deconstruction, e.g. var (package, errors, plugins) = data; the out
        /// order must match the constructor order.
        /// </summary>
        public void Deconstruct(out NameVersionPair InstalledPackage, out ICollection<Error> Errors, out IDictionary<string, string> LoadedPlugins)
        {
            InstalledPackage = this.InstalledPackage;
            Errors = this.Errors;
            LoadedPlugins = this.LoadedPlugins;
        }
    }
}
