/*
 * Shows one of four directional child sprites of a character and plays or stops its Element
 * animation as the character moves. Each Update takes the position change since the previous frame
 * and, when there is one, picks the nearest cardinal direction; a new direction hides all four
 * children and shows the matching one. Movement start and stop arrive through the delegates Start
 * assigns on WalkToMouseOnly or KBMove, and AI characters are started at once.
 */
using UnityEngine;

namespace alnerel
{
    public class FourPointShift : MonoBehaviour
    {
        GameObject up;
        GameObject down;
        GameObject left;
        GameObject right;

        public Element upE;
        public Element downE;
        public Element leftE;
        public Element rightE;

		Element visibleElem;

        /// <summary>
        /// facing is previous position minus current, so it points against the motion;
        /// CheckDirection maps each candidate to the opposite FaceDirection to compensate.
        /// </summary>
        Vector2 facing = Vector2.zero;
        Vector2 lastLoc = Vector2.zero;

        public Rigidbody2D charRidgid;

        bool isMoving;

        public Transform trans;
        FaceDirection facingDir;

        public WalkToMouseOnly mover;
        public KBMove kbMove;

		public bool isAIChar;

        void Start()
        {

			up = upE.gameObject;
			down = downE.gameObject;
			left = leftE.gameObject;
			right = rightE.gameObject;

			trans = transform;

			if(mover != null)
			{
				mover.stopMove = StopCool;
				mover.startMove = StartMove;
			}
			if(kbMove != null)
			{
				kbMove.stopMove = StopCool;
				kbMove.startMove = StartMove;
			}

			CheckDirection();
            // Whatever the zero-vector check chose, every character starts facing left;
            // SwitchAnimation then sets visibleElem, which StartMove needs.
            facingDir = FaceDirection.left;

			SwitchAnimation();

			if(isAIChar)
			{
				StartMove();
			}
        }
        void Update()
        {

            facing = lastLoc - new Vector2(trans.position.x, trans.position.y);

            // A still frame gives a zero vector, which normalizes to zero, so the last direction
            // is kept.
            if (facing.normalized.x != 0 ||
                facing.normalized.y != 0)
            {
                CheckDirection();
            }

            if (isMoving && !visibleElem.isPlaying)
            {
                visibleElem.Play();
            }

            if (!isMoving && visibleElem.isPlaying)
            {
				visibleElem.Stop();
            }

            lastLoc = trans.position;
        }

		public void StartMove()
		{
			if(visibleElem == null)
			{
				return;
			}
            	visibleElem.Play();
	            isMoving = true;
        }

        public void StopCool()
        {
            visibleElem.Stop();
            isMoving = false;
        }



        /// <summary>
        /// Keeps a running minimum through CloserThan; a tie keeps the earlier candidate because
        /// only a strictly smaller distance wins. Example: moving right gives facing (-1, 0),
        /// Vector2.left is at distance 0, and facingDir becomes right.
        /// </summary>
        void CheckDirection()
        {

            float dist = float.MaxValue;

            Vector2 curDir = Vector2.zero;

            var prev = facingDir;

            if (CloserThan(ref dist, Vector2.up, ref curDir))
            {
                facingDir = FaceDirection.down;
            }
            if (CloserThan(ref dist, Vector2.right, ref curDir))
            {
                facingDir = FaceDirection.left;
            }
            if (CloserThan(ref dist, Vector2.left, ref curDir))
            {
                facingDir = FaceDirection.right;
            }
            if (CloserThan(ref dist, Vector2.down, ref curDir))
            {
                facingDir = FaceDirection.up;
            }

            if (prev != facingDir)
                SwitchAnimation();
        }

        void SwitchAnimation()
        {
            switch (facingDir)
            {
                case FaceDirection.up:
                    EnableOnlyThis(up , upE);
                    break;
                case FaceDirection.down:
                    EnableOnlyThis(down , downE);
                    break;
                case FaceDirection.right:
                    EnableOnlyThis(right,  rightE);
                    break;
                case FaceDirection.left:
                    EnableOnlyThis(left , leftE);
                    break;
            }

        }


		void EnableOnlyThis(GameObject tgeo , Element el)
		{
			up.SetActive(false);
			down.SetActive(false);
			right.SetActive(false);
			left.SetActive(false);

			tgeo.SetActive(true);

			// Starting the new element at once keeps the walk animation running through a turn.
			if(isMoving)
				el.Play();

			visibleElem = el;
		}

		bool CloserThan(ref float dist, Vector2 chalenge, ref Vector2 curDir)
		{
			float diff = Vector2.Distance(chalenge, facing.normalized);

			if (diff < dist)
			{
				curDir = chalenge;
				dist = diff;
				return true;
			}

			return false;
		}


	}

}
