// Stand-in for DOTween's DOTweenAnimation component: no tween runs; it keeps the last call made.
namespace DG.Tweening
{
    public class DOTweenAnimation : UnityEngine.MonoBehaviour
    {
        public int restarts, backwards;
        public void DORestart(bool fromHere = false) => restarts++;
        public void DOPlayBackwards() => backwards++;
    }
}
