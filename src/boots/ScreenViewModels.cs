/*
 * Declares the per-screen view models that sit on top of MenuScreenViewModel, each as a Base class
 * with the members plus an empty concrete subclass taking the same IEventAggregator. Only the
 * sound screen adds state: three float volumes, created in Bind after the menu-screen members and
 * saved after them in Read and Write. ShowDuringMenu stands apart, deriving straight from
 * ViewModel with a single UIRoot reference and no saved state. DisplayLang in boots.Data carries
 * nothing beyond ViewModel.
 */
using uFrame.MVVM;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.ECS;
using System.Collections.Generic;

namespace boots
{
    /// <summary>
    /// Sound screen: the three volumes, each from 0 to 1. They exist only after Bind has run.
    /// </summary>
    public class SoundScreenViewModelBase : MenuScreenViewModel
    {
        /// <summary>
        /// Null until Bind. The float accessors below dereference them, so reading a volume before
        /// Bind throws.
        /// </summary>
        P<float> _VolumeSFXProperty;
        P<float> _VolumeNarrationProperty;
        P<float> _VolumeMusicProperty;

        public SoundScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public virtual P<float> VolumeSFXProperty
        {
            get { return _VolumeSFXProperty; }
            set { _VolumeSFXProperty = value; }
        }

        public virtual P<float> VolumeNarrationProperty
        {
            get { return _VolumeNarrationProperty; }
            set { _VolumeNarrationProperty = value; }
        }

        public virtual P<float> VolumeMusicProperty
        {
            get { return _VolumeMusicProperty; }
            set { _VolumeMusicProperty = value; }
        }

        /// <summary>
        /// The getter and setter go through the virtual VolumeSFXProperty, so a subclass that
        /// replaces the P&lt;float&gt; wrapper also changes what these read and write.
        /// </summary>
        public virtual float VolumeSFX
        {
            get { return VolumeSFXProperty.Value; }
            set { VolumeSFXProperty.Value = value; }
        }

        public virtual float VolumeNarration
        {
            get { return VolumeNarrationProperty.Value; }
            set { VolumeNarrationProperty.Value = value; }
        }

        public virtual float VolumeMusic
        {
            get { return VolumeMusicProperty.Value; }
            set { VolumeMusicProperty.Value = value; }
        }

        /// <summary>
        /// Calling base.Bind first creates the Name, Shown, ForwardSelected and UIRoot members and
        /// the menu signals, so a sound screen has them before its volumes exist.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _VolumeSFXProperty = new P<float>(this, "VolumeSFX");
            _VolumeNarrationProperty = new P<float>(this, "VolumeNarration");
            _VolumeMusicProperty = new P<float>(this, "VolumeMusic");
        }

        public override void Read(ISerializerStream stream)
        {
            // Uses the same order as Write: the menu-screen keys come first through base.Read,
            // then the three volume keys.
            base.Read(stream);
            VolumeSFX = stream.DeserializeFloat("VolumeSFX");
            VolumeNarration = stream.DeserializeFloat("VolumeNarration");
            VolumeMusic = stream.DeserializeFloat("VolumeMusic");
        }

        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            // Saved under the same names given to the P<float> objects in Bind and read back in
            // Read.
            stream.SerializeFloat("VolumeSFX", VolumeSFX);
            stream.SerializeFloat("VolumeNarration", VolumeNarration);
            stream.SerializeFloat("VolumeMusic", VolumeMusic);
        }

        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Volumes are plain values, so all four flags stay false, unlike the element flag used
            // for UIRoot.
            list.Add(new ViewModelPropertyInfo(_VolumeSFXProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_VolumeNarrationProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_VolumeMusicProperty, false, false, false, false));
        }
    }

    public class SoundScreenViewModel : SoundScreenViewModelBase
    {
        public SoundScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// A menu screen with nothing beyond the MenuScreen members.
    /// </summary>
    public class LanguageScreenViewModelBase : MenuScreenViewModel
    {
        /// <summary>
        /// Only passes the aggregator on. The screen's state, signals and saving all come from
        /// MenuScreenViewModelBase.
        /// </summary>
        public LanguageScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Empty concrete type over LanguageScreenViewModelBase. The Purchase, InGame, ContinueFromLast
    /// and AutoPlay pairs below follow the same pattern.
    /// </summary>
    public class LanguageScreenViewModel : LanguageScreenViewModelBase
    {
        public LanguageScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// A menu screen with nothing beyond the MenuScreen members.
    /// </summary>
    public class PurchaseScreenViewModelBase : MenuScreenViewModel
    {
        public PurchaseScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class PurchaseScreenViewModel : PurchaseScreenViewModelBase
    {
        public PurchaseScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// A menu screen with nothing beyond the MenuScreen members.
    /// </summary>
    public class InGameScreenViewModelBase : MenuScreenViewModel
    {
        public InGameScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class InGameScreenViewModel : InGameScreenViewModelBase
    {
        public InGameScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// A menu screen with nothing beyond the MenuScreen members.
    /// </summary>
    public class ContinueFromLastScreenViewModelBase : MenuScreenViewModel
    {
        public ContinueFromLastScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class ContinueFromLastScreenViewModel : ContinueFromLastScreenViewModelBase
    {
        public ContinueFromLastScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// A menu screen with nothing beyond the MenuScreen members.
    /// </summary>
    public class AutoPlayScreenViewModelBase : MenuScreenViewModel
    {
        public AutoPlayScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class AutoPlayScreenViewModel : AutoPlayScreenViewModelBase
    {
        public AutoPlayScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Something shown while the menu is open; UIRoot is the root whose MenuOpen it follows.
    /// </summary>
    public class ShowDuringMenuViewModelBase : ViewModel
    {
        /// <summary>
        /// Null until Bind. There is no Read or Write override, so this reference is not saved and
        /// has to be set again each time the model is initialized.
        /// </summary>
        P<UIRootViewModel> _UIRootProperty;

        /// <summary>
        /// Unlike the screens above, this derives from ViewModel directly, so it has no Name, Shown
        /// or menu signals.
        /// </summary>
        public ShowDuringMenuViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public virtual P<UIRootViewModel> UIRootProperty
        {
            get { return _UIRootProperty; }
            set { _UIRootProperty = value; }
        }

        /// <summary>
        /// Before Bind, UIRootProperty is null and this throws. After Bind it stays null until
        /// someone assigns the root, which ShowDuringMenuBase checks before binding.
        /// </summary>
        public virtual UIRootViewModel UIRoot
        {
            get { return UIRootProperty.Value; }
            set { UIRootProperty.Value = value; }
        }

        public override void Bind()
        {
            base.Bind();
            _UIRootProperty = new P<UIRootViewModel>(this, "UIRoot");
        }

        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Flagged as an element property because the value is another view model, the same as
            // UIRoot on menu screens.
            list.Add(new ViewModelPropertyInfo(_UIRootProperty, true, false, false, false));
        }
    }

    public class ShowDuringMenuViewModel : ShowDuringMenuViewModelBase
    {
        public ShowDuringMenuViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}

namespace boots.Data
{
    /// <summary>
    /// The view model that DisplayLangControllerBase makes and tracks; it has no members of its own.
    /// </summary>
    public class DisplayLangViewModelBase : ViewModel
    {
        /// <summary>
        /// Only hands the aggregator to ViewModel. DisplayLangViewModel below is the empty concrete
        /// type.
        /// </summary>
        public DisplayLangViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    public class DisplayLangViewModel : DisplayLangViewModelBase
    {
        public DisplayLangViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
