// Stand-in for uFrame (outside library): the bindings that views make to properties, commands and UI controls.
using System;
using UnityEngine.UI;

namespace uFrame.MVVM.Bindings
{
    public static class ViewBindings
    {
        /// <summary>Calls changed on each change of the property, and at once too unless onlyWhenChanged.</summary>
        public static IDisposable BindProperty<T>(this ViewBase view, P<T> property, Action<T> changed, bool onlyWhenChanged = true)
        {
            if (!onlyWhenChanged) changed(property.Value);
            return view.AddBinding(property.Subscribe(new ActionObserver<T>(changed)));
        }

        /// <summary>Calls executed after each command of the signal has been handled.</summary>
        public static IDisposable BindCommandExecuted<TCommand>(this ViewBase view, Signal<TCommand> signal, Action<TCommand> executed) where TCommand : ViewModelCommand, new()
        {
            return view.AddBinding(signal.Subscribe(new ActionObserver<TCommand>(executed)));
        }
    }

    public static class UGUIExtensions
    {
        /// <summary>Two-way: the slider starts at the property's value, then each follows the other.</summary>
        public static IDisposable BindSliderToProperty(this ViewBase view, Slider slider, P<float> property)
        {
            if (slider == null) return null;
            slider.value = property.Value;
            UnityEngine.Events.UnityAction<float> moved = v => property.Value = v;
            slider.onValueChanged.AddListener(moved);
            var sub = property.Subscribe(new ActionObserver<float>(v => slider.value = v));
            return view.AddBinding(new ActionDisposable(() => { sub.Dispose(); slider.onValueChanged.RemoveListener(moved); }));
        }

        /// <summary>Two-way: the toggle starts at the property's value, then each follows the other.</summary>
        public static IDisposable BindToggleToProperty(this ViewBase view, Toggle toggle, P<bool> property)
        {
            if (toggle == null) return null;
            toggle.isOn = property.Value;
            UnityEngine.Events.UnityAction<bool> switched = v => property.Value = v;
            toggle.onValueChanged.AddListener(switched);
            var sub = property.Subscribe(new ActionObserver<bool>(v => toggle.isOn = v));
            return view.AddBinding(new ActionDisposable(() => { sub.Dispose(); toggle.onValueChanged.RemoveListener(switched); }));
        }
    }
}
