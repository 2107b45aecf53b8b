// Stand-in for the Unity engine: namespaces that the game only imports, with nothing in them that it uses.
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Networking { }
namespace UnityEngine.SocialPlatforms { }
