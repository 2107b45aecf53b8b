// The Cross debugging helpers; the game imports the namespace and uses none of its tools.
namespace Cross.Debugger
{
}
