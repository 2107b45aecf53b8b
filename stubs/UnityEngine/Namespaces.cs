// Stand-in for the Unity engine: namespaces that the game only imports, with nothing in them that it uses.
// A namespace shows in the built library only through a type in it, hence one empty internal type each.
namespace UnityEngine.SceneManagement { internal static class Imported { } }
namespace UnityEngine.Networking { internal static class Imported { } }
namespace UnityEngine.SocialPlatforms { internal static class Imported { } }
