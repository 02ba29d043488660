using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Ixdalin.Dralevo.Tests")]
