// The ObveZa coroutine helpers; the game imports the namespace and uses none of its tools.
namespace ObveZa.MonoBehaviour.Coroutine {
}
