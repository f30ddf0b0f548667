/*
 * Links a SoundScreenViewModel's three float volumes (music, narration and sound effects) to UI
 * sliders, on top of an inherited menu-screen view. The serialized volume fields supply only
 * starting values, which InitializeViewModel copies onto the model after the base setup. Bind then
 * passes each slider and its matching property to BindSliderToProperty. A separate switch can turn
 * off each of the three bindings.
 */
using UnityEngine;
using uFrame.MVVM;
using System;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.Injection;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
namespace boots
{
    public class SoundScreenViewBase : MenuScreenView
    {
#region View Model Properties
        /// <summary>
        /// Starting volumes, default 0. No range is applied here, so any float, negative or above
        /// one, is copied onto the model as it stands.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public float _VolumeSFX = default(float);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public float _VolumeNarration = default(float);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public float _VolumeMusic = default(float);
#endregion
#region VolumeMusic
        /// <summary>
        /// Slider paired with VolumeMusicProperty in Bind; FormerlySerializedAs keeps data stored
        /// under the key _VolumeMusicslider loading into it.
        /// </summary>
        [UFGroup("VolumeMusic")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_VolumeMusicslider")]
        [HideInInspector]
        protected UnityEngine.UI.Slider _VolumeMusicSlider;

        /// <summary>
        /// When false, the music slider is not bound, though _VolumeMusic still seeds the model.
        /// </summary>
        [UFToggleGroup("VolumeMusic")]
        [HideInInspector]
        public bool _BindVolumeMusic = true;
#endregion
#region VolumeNarration
        [UFGroup("VolumeNarration")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_VolumeNarrationslider")]
        [HideInInspector]
        protected UnityEngine.UI.Slider _VolumeNarrationSlider;

        [UFToggleGroup("VolumeNarration")]
        [HideInInspector]
        public bool _BindVolumeNarration = true;
#endregion
#region VolumeSFX
        [UFGroup("VolumeSFX")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_VolumeSFXslider")]
        [HideInInspector]
        protected UnityEngine.UI.Slider _VolumeSFXSlider;

        [UFToggleGroup("VolumeSFX")]
        [HideInInspector]
        public bool _BindVolumeSFX = true;
#endregion
        public SoundScreenViewBase () : 
                base()
        {
        }
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override Type ViewModelType
        {
            get
            {
                return typeof(SoundScreenViewModel);
            }
        }
        
        public SoundScreenViewModel SoundScreen
        {
            get
            {
                // Hard cast: a model that is not a SoundScreenViewModel throws
                // InvalidCastException.
                return (SoundScreenViewModel)this.ViewModelObject;
            }
        }
        
        /// <summary>
        /// Inherited setup first, then the three serialized volumes overwrite the model's values,
        /// for example _VolumeMusic 0.5 leaves VolumeMusic at 0.5.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            var castedViewModel = (SoundScreenViewModel)model;
            castedViewModel.VolumeSFX = this._VolumeSFX;
            castedViewModel.VolumeNarration = this._VolumeNarration;
            castedViewModel.VolumeMusic = this._VolumeMusic;
        }
        
        /// <summary>
        /// The inherited bindings come first, then music, narration and sound-effects sliders in
        /// that order, each only when its switch is true.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            if ((this._BindVolumeMusic == true))
            {
                UGUIExtensions.BindSliderToProperty(this, this._VolumeMusicSlider, this.SoundScreen.VolumeMusicProperty);
            }
            if ((this._BindVolumeNarration == true))
            {
                UGUIExtensions.BindSliderToProperty(this, this._VolumeNarrationSlider, this.SoundScreen.VolumeNarrationProperty);
            }
            if ((this._BindVolumeSFX == true))
            {
                UGUIExtensions.BindSliderToProperty(this, this._VolumeSFXSlider, this.SoundScreen.VolumeSFXProperty);
            }
        }
    }
}
