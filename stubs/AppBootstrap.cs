// Stand-in for the start hook of the layer that hides the program's strings. That layer is not
// part of this source; this hook does nothing and may be called any number of times.
namespace App.Bootstrap
{
    internal static class AppBootstrap
    {
        internal static void Initialize()
        {
        }
    }
}
