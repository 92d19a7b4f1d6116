/*
 * Groups client event names as string constants; UserGuide's value matches its own name.
 */
namespace HotUpdate
{
    public struct ClientEventType
    {
        public const string UserGuide = "UserGuide";
    }
}
