/*
 * Connects an agent's senses to its mind. While enabled, an action registered on a TimeCounter
 * with pollSenses checks every sense and forwards each response whose type is not
 * entityType.nothing to the mind's AnalyzeSenseResponse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBasics
{
    public class AIBody : MonoBehaviour
    {

        public List<AISense> senses = new List<AISense>();

        public AIMind mind;
        public AILocamotion mover;

        public float pollSenses;

        TimeCounter tc;

        public void OnEnable()
        {

            tc = new TimeCounter();

            tc.AddActionRepeat(pollSenses, () => {

                foreach (AISense sense in senses)
                {
                    AISense.SenseResponse response = sense.Check();
                    // if a pass

                    if (response.responseType != entityType.nothing)
                    {
                        mind.AnalyzeSenseResponse(response);
                    }

                }
            });

            // The mind and mover fall back to components on this object, and the mind is given
            // this body as its owner, so an AIMind must be assigned or present.
            if (mind == null)
            {
                mind = GetComponent<AIMind>();
            }

            mind.owner = this;

            if (mover == null)
            {
                mover = GetComponent<AILocamotion>();
            }

            // Load senses
            if (senses.Count > 0)
            {
                // A list filled in the inspector is kept as it is; only an empty list is filled
                // from AISense components on this object and its children.
                return;
            }

            foreach (AISense sense in GetComponentsInChildren<AISense>())
            {
                senses.Add(sense);
            }
        }

        public void OnDisable()
        {
            tc.Clear();
        }

    }

}
