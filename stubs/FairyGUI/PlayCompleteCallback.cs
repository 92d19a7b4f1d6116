// Stand-in for FairyGUI's PlayCompleteCallback: called when a transition ends.
namespace FairyGUI
{
    public delegate void PlayCompleteCallback();
}
