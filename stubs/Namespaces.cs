// Stand-ins for outside namespaces the library names only in `using` directives (C1.Win.Stateful,
// C1.Win.Stateful.Internal, C1.Win.Internal, GrapeCity.Common). C# rejects a `using` of a namespace that has no type,
// so each holds one empty internal marker class and nothing else.
namespace C1.Win.Stateful
{
	internal static class NamespaceMarker { }
}

namespace C1.Win.Stateful.Internal
{
	internal static class NamespaceMarker { }
}

namespace C1.Win.Internal
{
	internal static class NamespaceMarker { }
}

namespace GrapeCity.Common
{
	internal static class NamespaceMarker { }
}
