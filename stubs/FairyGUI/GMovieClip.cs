// Stand-in for FairyGUI's GMovieClip: a frame animation; keeps whether it plays.
namespace FairyGUI
{
    public class GMovieClip : GObject
    {
        public bool playing { get; set; } = true;
    }
}
