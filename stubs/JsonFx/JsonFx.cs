// Stand-in for the JsonFx library, which no registry serves: the game only imports its namespace.
// A namespace shows in the built library only through a type in it, hence one empty internal type.
namespace JsonFx.Json { internal static class Imported { } }
