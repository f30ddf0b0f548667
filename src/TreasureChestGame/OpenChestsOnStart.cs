/*
 * At start, raises string events named after three chests, so each TreasureChest on an object with
 * one of those names rechecks its keys.
 */
using UnityEngine;

namespace TreasureChestGame
{
    public class OpenChestsOnStart : MonoBehaviour
    {


        void Start()
        {
			StringEvents.instance.Raise("BronzeChest", null);
				StringEvents.instance.Raise("GoldChest", null);
				StringEvents.instance.Raise("SilverChest", null);
        }

        void Update()
        {

        }


    }

}
