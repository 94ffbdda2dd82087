// Stand-in for the program's hidden strings: the code keeps its own strings behind these ids and
// they are not decoded here. Each id gives a marker made from the id, never a real string.
namespace Localization
{
    public static class ResourceLoader
    {
        public static string GetString(int id)
        {
            return "[hidden string " + id + "]";
        }
    }
}
