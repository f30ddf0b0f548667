/*
 * On any 2D trigger entry, moves the object with UpZ(zPush); on any exit, snaps it back to the
 * position stored at Start.
 */
using UnityEngine;

public class PushForwardOnTrigger : MonoBehaviour
{

    public float zPush;

    Transform myTrans;
    Vector3 startPos;

    void Start()
    {
        this.myTrans = this.transform;
        this.startPos = myTrans.position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        this.myTrans.position = this.myTrans.position.UpZ(this.zPush);
    }

    void OnTriggerStay2D(Collider2D other)
    {

    }

    void OnTriggerExit2D(Collider2D other)
    {
        myTrans.position = this.startPos;
    }
}
