// Stand-in for the zstring library's string extension (GameFramework): ToZstring turns a string into a zstring.
namespace GameFramework
{
    public static class ZstringExtensions
    {
        public static zstring ToZstring(this string value)
        {
            return value;
        }
    }
}
