// Stand-in for the UniExtensions plug-in: the game imports its namespace and uses nothing from it.
namespace UniExtensions {
	// Placeholder so that "using UniExtensions;" names an existing namespace.
	internal static class NamespacePlaceholder {
	}
}
