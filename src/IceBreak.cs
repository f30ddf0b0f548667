/*
 * Breaks an object apart after repeated hits. Each collision takes 5 health, and once health goes
 * below zero the object swaps itself for spawned pieces. With the default of 50, the eleventh hit
 * breaks it, since 50 minus 55 is -5.
 */
using UnityEngine;

public class IceBreak : MonoBehaviour {
public Transform piecesPrefab;

	bool broke;
	public float health=50;
	PolygonCollider2D coll;
	public AudioSource audioSource;
	
	// Use this for initialization
	void Start () {
		coll = GetComponent (typeof(PolygonCollider2D)) as PolygonCollider2D;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (broke==false)
		{
			health-=5f;
			if (health<0)
			{
				coll.enabled=false;
				GameObject pieces= (Instantiate(piecesPrefab,transform.position,transform.rotation) as Transform).gameObject;
				foreach (Rigidbody2D child in pieces.GetComponentsInChildren(typeof(Rigidbody2D)))
				{
					// Each piece is pushed along this body's velocity at the moment of breaking,
					// scaled by 30.
					child.AddForce(GetComponent<Rigidbody2D>().velocity*30);
				}
				// The pieces are parented here so that OnDisable below destroys them.
				pieces.transform.parent = transform;
				
				// The intact body is frozen and hidden rather than destroyed.
				GetComponent<Rigidbody2D>().isKinematic=true;
				GetComponent<Renderer>().enabled=false;
				broke = true;
				
				if(audioSource!=null)
					audioSource.Play();
				
			}
			
		}
	}

	void OnDisable()
	{
		foreach (Transform bubble in transform)
		{
			Destroy(bubble.gameObject);
		}
	}


}
