// Stand-in for the JsonFx library, which no registry serves: the game only imports its namespace.
// A namespace reaches another assembly only through a type in it, hence the empty marker.
namespace JsonFx.Json { internal static class Namespace { } }
