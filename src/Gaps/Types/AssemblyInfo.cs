// The tests reach the library's internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Command.Tests")]
