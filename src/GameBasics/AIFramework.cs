using UnityEngine;

namespace GameBasics
{
    /// <summary>
    /// Anim, physics
    /// </summary>
    public abstract class AILocamotion : MonoBehaviour
    {
        public Transform motionRoot;
        public float motionForce = 20f;

        public abstract void Move(Vector3 v);
        public abstract void Wander();
        public abstract void Stop();


    }

    

    /// <summary>
    /// Indicates response from the original caller
    /// </summary>
    public abstract class AISense : MonoBehaviour
    {
        public class SenseResponse
        {
            public entityType responseType = entityType.nothing;

            public GameObject returned;

            public AISense sense;
        }

        public abstract SenseResponse Check();
    }


    public abstract class AIAction : MonoBehaviour
    {
        /// <summary>
        /// Most Generic just do the autonomous skill
        /// </summary>
        public abstract void DoAction();
        
        /// <summary>
        /// Need a response to continue - likely from a Sense.
        /// </summary>
        public abstract void DoAciton(AISense.SenseResponse response);
    }
    

    /// <summary>
    /// Receives only responses whose type is not nothing.
    /// </summary>
    public abstract class AIMind : MonoBehaviour
    {
        public AIBody owner;

        /// <summary>
        /// Takes note of what happend to the Body
        /// </summary>
        public abstract void AnalyzeSenseResponse(AISense.SenseResponse response);

    }
}
