/*
 * Every 3 to 5 seconds, with the first time after 2.5 seconds, plays one of two king animations
 * chosen at random. Before playing, it sets the x of kingElementA's animation transform.
 */
using UnityEngine;

public class KingRandomizer : MonoBehaviour {

    public AfterEffectElement kingElementA;
    public AfterEffectElement kingElementB;

    private float startingX;
    private float timer = 2.5f;


    private int nextKingType;
   
	void Start () {
        this.startingX = this.kingElementA.afterAffectAnim.transform.position.x;
	}
	
	void Update () {
        this.timer -= Time.deltaTime;

        if (this.timer < 0 )
        {
            // The int overload excludes the upper bound, so this yields -1 or 0 with equal chance.
            // A result of 0 puts A's transform at startingX and plays A; -1 moves A's transform 3
            // units left and plays B.
            this.nextKingType = Random.Range(-1, 1);

            
            Vector3 newPos = this.kingElementA.afterAffectAnim.transform.position;

            if (this.nextKingType == 0)
            {
                newPos.x = this.startingX;
            } else
            {
                newPos.x = this.startingX - 3f;
            }
            this.kingElementA.afterAffectAnim.transform.position = newPos;

            if (nextKingType == 0)
            {
                this.kingElementA.Play();
            } else
            {
                this.kingElementB.Play();
            }
            
            // The float overload, so any delay from 3 to 5 seconds can come up.
            this.timer = Random.Range(3.0f, 5.0f);
            Debug.Log("played !");
        }
	}

    void OnEnable()
    {
        this.kingElementA.onStopEvent += OnKingElementStop;
        this.kingElementB.onStopEvent += OnKingElementStop;
    }

    void OnDisable()
    {
        this.kingElementA.onStopEvent -= OnKingElementStop;
        this.kingElementB.onStopEvent -= OnKingElementStop;
    }

    void OnKingElementStop()
    {

    }
}
