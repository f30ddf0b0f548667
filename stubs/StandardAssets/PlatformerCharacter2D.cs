// Stand-in for Unity Standard Assets 2D (outside library): PlatformerCharacter2D, only Move as src/ calls it.
using UnityEngine;

namespace UnityStandardAssets.Copy._2D
{
	/// <summary>Runs sideways at maxSpeed times the input and jumps when grounded, through its Rigidbody2D.</summary>
	public class PlatformerCharacter2D : MonoBehaviour
	{
		public float m_MaxSpeed = 10f;
		public float m_JumpForce = 400f;
		/// <summary>Feet: a point this far below the body's position; grounded while it overlaps another collider.</summary>
		public float m_GroundCheckDepth = 0.6f;

		public void Move(float move, bool jump)
		{
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			body.velocity = new Vector2(move * m_MaxSpeed, body.velocity.y);
			if (move > 0 && transform.localScale.x < 0 || move < 0 && transform.localScale.x > 0)
			{
				Vector3 s = transform.localScale;
				transform.localScale = new Vector3(-s.x, s.y, s.z);
			}
			if (jump && Grounded(body))
				body.AddForce(new Vector2(0f, m_JumpForce));
		}

		bool Grounded(Rigidbody2D body)
		{
			Vector2 feet = (Vector2)transform.position + Vector2.down * m_GroundCheckDepth;
			foreach (Collider2D c in Physics2D.OverlapCircleAll(feet, 0.2f))
				if (c.attachedRigidbody != body) return true;
			return false;
		}
	}
}
