/*
 * Shows one decor set at a time from a list and steps to another set each time the "ReSortDecor"
 * string event is raised. The list can be filled from the object's direct children.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBasics
{
    public class ChangingDecor : MonoBehaviour
    {
        #region Inspector Variables
        public GameObject currentSet;

        public List<GameObject> decorSets = new List<GameObject>();

        /// <summary>
        /// Index of the shown set, -1 before any set has been chosen; it is passed by reference to
        /// CircularNext.
        /// </summary>
        private int current = -1;

        #endregion

        void OnEnable()
        {
            StringEvents.instance.AddListener("ReSortDecor", GoToNext);
        }

        void OnDisable()
        {
            StringEvents.instance.RemoveListener("ReSortDecor", GoToNext);
        }

        void GoToNext(object args)
        {
            // Null before the first switch, so nothing is hidden then.
            if (currentSet != null)
                currentSet.SetActive(false);

            currentSet = decorSets.CircularNext(ref current);

            currentSet.SetActive(true);
        }

        /// <summary>
        /// May use this later, makes a random set
        /// </summary>
        void GoToRandom(object args)
        {
            if (currentSet != null)
                currentSet.SetActive(false);

            current = MathHelper.RandomRangeExcept(0, decorSets.Count, current);

            currentSet = decorSets[current];

            currentSet.SetActive(true);

        }

        public void PopulateFromChildren()
        {
            decorSets.Clear();
            // Enumerating a Transform yields only its direct children, so nested objects are not
            // added.
            foreach (Transform t in transform)
            {
                decorSets.Add(t.gameObject);
            }
        }
    }


}
