using System;
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;
using GameBasics;

namespace alnerel{
    public class SpeedEffector : MonoBehaviour{
        
        /// <summary>
        /// This class is used to apply a speed effect to the play lower the player speed for a short duration when activated
        /// </summary>
        
        #region Properties
        public PickupInventory inventory; //the inventory object that acts as a singleton in the scene
        public AILocamotion locamotion; //the locamotion class of the player
        float prevSpeed; 
        CompositeDisposable slows = new CompositeDisposable();
        #endregion
        #region Methods
        /// <summary>
        /// The handler subscribes before the particle field is used inside it, so particle must be
        /// assigned for both.
        /// </summary>
        void OnEnable()
        {
            inventory.reduceSpeedAmmount.Subscribe((float am) =>
            {
                // Stores the force from before the first slow only; a second slow inside 15 seconds
                // keeps it, so Resume returns to the full speed.
                if (prevSpeed == 0) prevSpeed = locamotion.motionForce;
                locamotion.motionForce *= am;
                // The slowdown lasts 15 seconds.
                Invoke("Resume", 15);
                particle.gameObject.SetActive(true);//play a particle effect
            }).AddTo(slows);//subscribe to the reactive player,us speed variable to speed the speed event received

            particle.gameObject.SetActive(false);//hide the particle

            // Restores speed at once and drops the pending timed restore.
            PickupInventory.resetLvl.Subscribe(_ =>
            {
                Resume();
                CancelInvoke("Resume");
            }).DisposeWith(gameObject);
        }

        void OnDisable()
        {
            // Enabling again subscribes anew, so one pickup still slows once.
            slows.Clear();
        }

        void Resume()//resume the player speed to its original  value
        {
            // Zero means no slowdown is recorded, so there is nothing to restore.
            if (prevSpeed == 0) return;
            locamotion.motionForce = prevSpeed;
            prevSpeed = 0;
            particle.Stop();
            Invoke("DisParticle", 1f);
        }
        public ParticleSystem particle;

        void DisParticle()
        {
            particle.gameObject.SetActive(false);
        }
        #endregion
    }
}
