/*
 * Reacts to 2D contact between Player and Enemy tagged objects instead of through polling; Check
 * always returns an empty response, which AIBody never forwards. A Player-tagged owner touching an
 * Enemy messages itself. A body touching a Player halts, messages the player, and resumes
 * wandering a second later. Both paths play playerSensed when it is set.
 */
using UniRx;
using UnityEngine;

namespace GameBasics
{
    public class SenseContact : AISense
    {
        CompositeDisposable garbage;

        LocamotionWander w;

        void OnEnable()
        {

            garbage = new CompositeDisposable();

        }

        void OnDisable()
        {
            garbage.Dispose();
        }

        void OnCollisionEnter(Collision collision)
        {
        }


        void OnCollisionEnter2D(Collision2D coll)
        {


            if (gameObject.tag == "Player" && coll.gameObject.tag == "Enemy")
            {
                // SendMessage expects some component on this object to handle SenseContactHit.
                SendMessage("SenseContactHit");

                if (playerSensed != null)
                {
                    playerSensed.Play();
                }

            }

            if (coll.gameObject.tag == "Player")
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                // w is kept for the delayed Wander call, so this branch needs a LocamotionWander
                // on the same object.
                w = GetComponent<LocamotionWander>();
                w.Stop();

                Invoke("Wander", 1);

                coll.gameObject.SendMessage("SenseContactHit");
                if (playerSensed != null)
                {
                    playerSensed.Play();

                }
            }


        }






        void OnTriggerEnter2D(Collider2D coll)
        {


            if (gameObject.tag == "Player" && coll.gameObject.tag == "Enemy")
            {
                SendMessage("SenseContactHit");
                if (playerSensed != null)
                {
                    playerSensed.Play();
                }

            }

        }



        void Wander()
        {
            w.Wander();
        }

        public Element playerSensed;
        public override SenseResponse Check()
        {
            return new SenseResponse();

        }
    }

}
