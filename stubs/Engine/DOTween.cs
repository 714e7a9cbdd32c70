// Stand-in for DOTween's inspector tween (DG.Tweening): a restart prints one line naming its object.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DORestart() { Console.WriteLine("[dotween] restart " + name); }
    }
}
