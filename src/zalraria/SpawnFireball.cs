using System;
using UnityEngine;
using GameBasics;
using UniRx;
using uFrame.MVVM.Bindings;

namespace zalraria
{
    public class SpawnFireball : MonoBehaviour
    {
        /// <summary>
        /// Used to spawn a fireball in the scene
        /// </summary>

        #region Properties
            public PickupInventory inventory;
            public GameObject fireBall;
            GameObject dieFire;
            public tk2dSpriteAnimator anim;
            public ParticleSystem partcle; 
            public Element spawnSound;
            public Element dieSound;
        public float spawnedIsLiveFor = 10;
        public float bombAppearDelay = 1;
        #endregion

        #region Methods
        void OnEnable()
        {
            partcle.gameObject.SetActive(false);
            // When the appear animation ends, the fireball is created at the spawner and removed
            // after spawnedIsLiveFor seconds; one still live from an earlier spawn goes first. The
            // handler is set, not added, so enabling again does not add a second one.
            anim.AnimationCompleted = (arg1, arg2) =>
            {

                anim.gameObject.SetActive(false);
                CancelInvoke("KillFire");
                KillFire();
                dieFire=Instantiate(fireBall);
                dieFire.transform.parent = transform;
                dieFire.transform.position = transform.position;
                Invoke("KillFire", spawnedIsLiveFor);
                partcle.gameObject.SetActive(false);
            };

            // Each spawner pickup schedules a spawn after bombAppearDelay, so several pickups can
            // queue several spawns.
            inventory.gotSpawner.Subscribe(o =>
            {
                Invoke("DelayedSpawn", bombAppearDelay);
            });  //subscribe to the reactive interface, invoke method to spawn on pickup of the spawner

            // A level reset removes any live fireball right away.
            PickupInventory.resetLvl.Subscribe(_ =>
            {
                KillFire();
            }).DisposeWith(gameObject);
        }
        void DelayedSpawn()
        {
            anim.gameObject.SetActive(true);
            anim.Play();
            if(spawnSound!=null)
            spawnSound.Play();
        }
        void KillFire()//kill the fireball if it was spawend in the scene
        {
            // Destroy takes effect at frame end, so the transform can still be read below to place
            // the particles.
            if (dieFire == null)
                return;
            Destroy(dieFire);
            partcle.transform.position = dieFire.transform.position;
            partcle.gameObject.SetActive(true);
            if(dieSound!=null)
            dieSound.Play();
        }
        #endregion
    }
}
