using System.Runtime.CompilerServices;

// The tests call the scanner's internal members (PhotoImportManager's corner detection and save).
[assembly: InternalsVisibleTo("Valrovex.Tests")]
