/*
 * Two-state machine tracking whether the menu is hidden or shown, starting in Hidden. Triggers and
 * states are created lazily by their getters, and Compose wires ShowMenu to move Hidden to Shown
 * and HideMenu to move Shown back to Hidden.
 */
using Invert.StateMachine;
using Invert.uFrame.MVVM;
using uFrame.MVVM;
using System.Collections.Generic;
namespace boots {
	public class MenuStates : StateMachine {
		private StateMachineTrigger _ShowMenu;
		private StateMachineTrigger _HideMenu;
		private Hidden _Hidden;
		private Shown _Shown;
		public MenuStates(ViewModel vm, string propertyName) : 
				base(vm, propertyName) {
		}
		/// <summary>
		/// Parameterless form binds to no view model and an empty property name.
		/// </summary>
		public MenuStates() : 
				base(null, string.Empty) {
		}
		public override State StartState {
			get {
				return Hidden;
			}
		}
		public virtual StateMachineTrigger ShowMenu {
			get {
				if ((_ShowMenu == null)) {
					_ShowMenu = new StateMachineTrigger(this, "ShowMenu");
				}
				return _ShowMenu;
			}
			set {
				_ShowMenu = value;
			}
		}
		public virtual StateMachineTrigger HideMenu {
			get {
				if ((_HideMenu == null)) {
					_HideMenu = new StateMachineTrigger(this, "HideMenu");
				}
				return _HideMenu;
			}
			set {
				_HideMenu = value;
			}
		}
		public virtual Hidden Hidden {
			get {
				if ((_Hidden == null)) {
					_Hidden = new Hidden();
				}
				return _Hidden;
			}
			set {
				_Hidden = value;
			}
		}
		public virtual Shown Shown {
			get {
				if ((_Shown == null)) {
					_Shown = new Shown();
				}
				return _Shown;
			}
			set {
				_Shown = value;
			}
		}
		/// <summary>
		/// For each state, Compose builds its transition, registers it on the machine, binds it to
		/// its trigger on the source state only, sets the state's back-reference to this machine
		/// and adds the state to the list. Because it reads the properties, a state or trigger
		/// assigned through a setter beforehand is the one that gets wired.
		/// </summary>
		public override void Compose(List<State> states) {
			base.Compose(states);
			Hidden.ShowMenu = new StateTransition("ShowMenu", Hidden, Shown);
			this.Transitions.Add(Hidden.ShowMenu);
			Hidden.AddTrigger(ShowMenu, Hidden.ShowMenu);
			Hidden.StateMachine = this;
			states.Add(Hidden);
			Shown.HideMenu = new StateTransition("HideMenu", Shown, Hidden);
			this.Transitions.Add(Shown.HideMenu);
			Shown.AddTrigger(HideMenu, Shown.HideMenu);
			Shown.StateMachine = this;
			states.Add(Shown);
		}
	}
}
