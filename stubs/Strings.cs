// Stand-in for the program's hidden string table. It decodes nothing: each index gives a
// placeholder that names it, such as "#154", distinct for each index and never empty.
namespace Messages
{
    internal static class Strings
    {
        internal static string GHZBlJlAb(int index)
        {
            return "#" + index;
        }
    }
}
