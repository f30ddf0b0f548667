using UnityEngine;
using UniRx;

namespace BarrelsGame {
    /// <summary>
    /// Inspector setup for one barrel and the object shown when its animation plays.
    /// </summary>
    [System.Serializable]
    public class BarrelSetToInit {
        public string name;

        public GameObject BarrelObj;

        public AfterEffectAnimation BarrelAnimation;

        public Sequence objectSequence;

        //for use for any objects that must be turned off for this object to show  
        public GameObject objectAnimationToDisable;

        // if this object is the target of the regular animation
        public bool ObjectIsTarget;

        public Sequence objectVictorySequence;
    }
}
