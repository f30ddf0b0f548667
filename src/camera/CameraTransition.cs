/*
 * On contact with anything not tagged "Enemy", sends the camera path to the node named after this
 * object, then hides itself and shows its paired return trigger.
 */
using UnityEngine;

namespace camera
{
    public class CameraTransition : MonoBehaviour
    {

        Collider2D trigger;

        #region Inspector Variables
        public CameraPath path;

        public CameraTransition returnObj;
        #endregion



        void OnTriggerEnter2D(Collider2D other)
        {

            if (other.tag == "Enemy")
                return;

            path.moveToNode.OnNext(gameObject.name);
            gameObject.SetActive(false);
            returnObj.gameObject.SetActive(true);
        }
    }

}
