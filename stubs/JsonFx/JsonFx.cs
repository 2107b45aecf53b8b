// Stand-in for the JsonFx library, which no registry serves: the game only imports its namespace.
namespace JsonFx.Json { }
