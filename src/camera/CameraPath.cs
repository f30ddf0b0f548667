/*
 * Moves the camera between named nodes. Pushing a node id into moveToNode tweens this object to
 * that node's position over 2 seconds and plays the transition Element. PlayIfNode plays an
 * Element only while the camera is at the given node. Enabling jumps straight to the first node,
 * and the static instance points at the last CameraPath to wake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UniRx;

namespace camera
{

    [System.Serializable]
    public class CameraNode
    {
        public Transform pos;
        public string id;
    }

    public class CameraPath : MonoBehaviour
    {

        #region Inspector Variables
        public List<CameraNode> path = new List<CameraNode>();
        public string currentNode;

        public Subject<string> moveToNode = new Subject<string>();

        public static CameraPath instance;

        public Element transition;
        #endregion

        System.IDisposable moving;

        void Awake()
        {
            instance = this;
        }

        public void PlayIfNode(string node, Element elem)
        {
            if (elem == null)
                return;

            print(node + (node == currentNode));
            if (node != currentNode)
                return;

            elem.Play();
        }

        void OnEnable()
        {
            moving = moveToNode.Subscribe(s =>
                {
                    Move(s);
                });
            // Every enable resets to the first node, so path needs at least one entry.
            transform.position = path[0].pos.position;
            currentNode = path[0].id;
        }

        void Move(string s)
        {
            print(s);
            // The first node with a matching id wins; an unknown id only logs a message and leaves
            // the camera in place.
            foreach (var v in path)
            {
                if (v.id == s)
                {
                    LeanTween.move(gameObject, v.pos.position, 2).setEase(LeanTweenType.easeInOutQuad);
                    print("From:" + transform.position);
                    print("To:  " + v.pos.position);

                    // currentNode changes when the tween starts, not when it arrives.
                    currentNode = s;

                    transition.Play();

                    return;
                }
            }

            print("failed to move");
            return;
        }

        void OnDisable()
        {
            moving.Dispose();
        }
    }

}
