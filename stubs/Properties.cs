// The stand-ins' internals are open to the tests alone (the billing stand-in's paid switch).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Program.Tests")]
