using System.Runtime.CompilerServices;

// The tests call the program's internal members (WebRealTime and the screens use internal ones).
[assembly: InternalsVisibleTo("Valrovex.Tests")]
