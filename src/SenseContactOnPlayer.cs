using System;
using System.Collections.Generic;
using GameBasics;
using UnityEngine;
using Invert.Common;
using UniRx;
using camera;

    public class SenseContactOnPlayer : MonoBehaviour
    {
        /// <summary>
        /// Sends the player back to the current start position of the level
        /// The start position is moved to the matching point whenever the camera path reaches a new node
        /// </summary>
        
        #region Properties
        public float delayToReturn=1;
        public float blinkItter = .1f;
        public Element tpOut;
        public Element tpIn;
        Vector3 start;
        KBMove m;
        Rigidbody2D rb;
        public GameObject anim;
        TimeCounter tc = new TimeCounter();
        CircleCollider2D circ;
        public AfterEffectElement effect;  //used to display particles when the player is teleported
        Vector3 prevPos;
        public Transform effGeo;    //used for the location of the teleport particles
        public CameraPath path;     //the camera path used to find the start position of the clevel, updated when new nodes are reached
        public List<Transform> points = new List<Transform>();
        #endregion

        #region Methods

        void OnEnable()
        {
            start = transform.position;
            rb = GetComponent<Rigidbody2D>();
            m=GetComponent<KBMove>();
            circ = GetComponent<CircleCollider2D>();
            // Whenever the camera path reaches a node, the start becomes the position of the
            // transform in points with the same name; with no match the start stays unchanged.
            path.moveToNode.Subscribe(s =>
            {
                foreach (var a in points)
                {
                    if (a.name == s)
                    {
                        start = a.transform.position;
                        print(s);
                    }
                }
            }
            );//sets the default teleportation node
        }

        void MoveEff()
        {
            effGeo.position = transform.position;
            effect.Play();
            if(tpOut!=null)
            tpOut.Play();
        }
        /// <summary>
        /// Movement and visuals are hidden before the teleport, and the level reset is broadcast to
        /// every resetLvl subscriber.
        /// </summary>
        void SenseContactHit(){
            m.enabled = false;
            anim.SetActive(false);
            MoveEff();
            // A zero delay still defers Teleport to a later frame, so the out effect is placed at
            // the old position first.
            Invoke("Teleport", 0);
            PickupInventory.resetLvl.OnNext(new Unit());
        }

        /// <summary>
        /// Control comes back half the delay after PlayEff, so the whole return takes
        /// delayToReturn, e.g. 0.5 + 0.5 with the default 1.
        /// </summary>
        void PlayEff()
        {
            Invoke("Resume", delayToReturn / 2);
            MoveEff();
        }

        void Resume()
        {
            anim.SetActive(true);
            m.enabled = true;
            // Cancels every pending Invoke on this component, not just Resume.
            CancelInvoke();
        }
        void Teleport() //reloads the player at the start of the level
        {
            Invoke("PlayEff", delayToReturn/2);
            transform.position = start;
            print("Teleported");
        }
        #endregion
    }
