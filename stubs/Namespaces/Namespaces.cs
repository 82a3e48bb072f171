// Stand-ins for the namespaces Common and Game.Entry, which two files import from the maker's other assemblies and use nothing of.
namespace Common { internal static class Namespace { } }
namespace Game.Entry { internal static class Namespace { } }
