/*
 * Relays item pickups to listeners: assigning any value to keyPicked, spawnerPicked or slowPicked
 * emits on the matching subject and plays its sound element when one is set. The assigned bool
 * itself is ignored, and the properties have no getter. The static resetLvl subject is shared by
 * every object that reacts to a level restart.
 */
using UnityEngine;
using UniRx;
using GameBasics;
using UnityEngine.UI;    //imports the ability to use UI methods and classes

    public class PickupInventory : MonoBehaviour{
        
    /// <summary>
    /// Collects the item pickup events of the level and plays their sounds
    /// </summary>
    

    public Element keySound;
    public Element spawnerSound;
    public Element slowSound;
    public Element FireballDie;
    public Element WizDie;

    public Subject<Unit> gotKey=new Subject<Unit>();
    public Subject<Unit> gotSpawner=new Subject<Unit>();
    public Subject<Unit> gotSlow=new Subject<Unit>();
    public Subject<float> reduceSpeedAmmount=new Subject<float>();
    public float ammountOfReduction = .5f;
    public static Subject<Unit> resetLvl = new Subject<Unit>();
    public bool keyPicked{
        set{
            gotKey.OnNext(new Unit());
            if(keySound!=null)
                keySound.Play();
        }
    }
    public bool spawnerPicked{
        set{
            gotSpawner.OnNext(new Unit());
            if (spawnerSound != null)
                spawnerSound.Play();
        }
    }
    public bool slowPicked{
         set{
             gotSlow.OnNext(new Unit());
             // With the default .5, a listener that multiplies a speed by this value halves it.
             reduceSpeedAmmount.OnNext(ammountOfReduction);
             if (slowSound != null)
                 slowSound.Play();
        }
    }
   
}
