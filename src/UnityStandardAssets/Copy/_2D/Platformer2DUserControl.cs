/*
 * Reads CnControls input and drives the required PlatformerCharacter2D. A jump press caught in
 * Update is held in a flag until the next FixedUpdate passes it, with the horizontal axis, to
 * Move, and is then cleared.
 */
using UnityEngine;
using CnControls;

namespace UnityStandardAssets.Copy._2D
{
    [RequireComponent(typeof (PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour
    {
        private PlatformerCharacter2D m_Character;
        private bool m_Jump;


        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }


        private void Update()
        {
            // Latching keeps a press seen between physics steps from being lost.
            if (!m_Jump)
            {
            	m_Jump = CnInputManager.GetButtonDown("Jump");
            }
        }


        private void FixedUpdate()
        {
            // Read the inputs.
            float h = CnInputManager.GetAxis("Horizontal");
            // Pass all parameters to the character control script.
            m_Character.Move(h, m_Jump);
            m_Jump = false;
        }
    }
}
