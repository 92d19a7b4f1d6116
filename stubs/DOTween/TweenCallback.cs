// Stand-in for DOTween's DG.Tweening.TweenCallback: a callback without arguments.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
