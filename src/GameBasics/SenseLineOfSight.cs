/*
 * Senses the player along a line between two transforms. Only the first collider the line hits
 * counts, so anything in front of the player blocks the sighting.
 */
using UnityEngine;

namespace GameBasics
{
    /// <summary>
    /// Defined by two points
    /// </summary>
    public class SenseLineOfSight : AISense
    {
        public Transform startPos;
        public Transform endPos;

        public override SenseResponse Check()
        {
            var response = new SenseResponse();

            Debug.DrawLine(startPos.position, endPos.position, Color.blue);

            // When that collider is tagged Player, the response carries entityType.player and its
            // object; otherwise it stays nothing.
            if (Physics2D.Linecast(startPos.position, endPos.position)
                .collider != null)
            {

                var tag = Physics2D.Linecast(startPos.position, endPos.position).collider.tag;
                if (tag == "Player")
                {
                    response.responseType = entityType.player;
                    response.returned = Physics2D.Linecast(startPos.position, endPos.position).collider.gameObject;

                }

            }




            return response; // catch all
        }
    }
}
