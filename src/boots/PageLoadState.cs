/*
 * State machine for the page-loading cycle, starting in Init. InitDone moves Init to
 * WaitToTransition, and LoadPage moves that to LoadingPage. LoadingPage either finishes back to
 * WaitToTransition or cancels to CancelLoad, whose Wait returns to WaitToTransition. Triggers and
 * states are created lazily by their getters, and Compose builds every transition from those same
 * instances after calling the base.
 */
using Invert.StateMachine;
using Invert.uFrame.MVVM;
using uFrame.MVVM;
using System.Collections.Generic;
namespace boots {
	public class PageLoadState : StateMachine {
		private StateMachineTrigger _InitDone;
		private StateMachineTrigger _FinishedLoading;
		private StateMachineTrigger _Cancel;
		private StateMachineTrigger _Wait;
		private StateMachineTrigger _LoadPage;
		private Init _Init;
		private WaitToTransition _WaitToTransition;
		private LoadingPage _LoadingPage;
		private CancelLoad _CancelLoad;
		public PageLoadState(ViewModel vm, string propertyName) : 
				base(vm, propertyName) {
		}
		/// <summary>
		/// Parameterless form binds to no view model and an empty property name.
		/// </summary>
		public PageLoadState() : 
				base(null, string.Empty) {
		}
		/// <summary>
		/// No transition built in Compose leads back to Init, so once InitDone fires the machine
		/// never returns to it.
		/// </summary>
		public override State StartState {
			get {
				return Init;
			}
		}
		public virtual StateMachineTrigger InitDone {
			get {
				if ((_InitDone == null)) {
					_InitDone = new StateMachineTrigger(this, "InitDone");
				}
				return _InitDone;
			}
			set {
				_InitDone = value;
			}
		}
		public virtual StateMachineTrigger FinishedLoading {
			get {
				if ((_FinishedLoading == null)) {
					_FinishedLoading = new StateMachineTrigger(this, "FinishedLoading");
				}
				return _FinishedLoading;
			}
			set {
				_FinishedLoading = value;
			}
		}
		public virtual StateMachineTrigger Cancel {
			get {
				if ((_Cancel == null)) {
					_Cancel = new StateMachineTrigger(this, "Cancel");
				}
				return _Cancel;
			}
			set {
				_Cancel = value;
			}
		}
		public virtual StateMachineTrigger Wait {
			get {
				if ((_Wait == null)) {
					_Wait = new StateMachineTrigger(this, "Wait");
				}
				return _Wait;
			}
			set {
				_Wait = value;
			}
		}
		public virtual StateMachineTrigger LoadPage {
			get {
				if ((_LoadPage == null)) {
					_LoadPage = new StateMachineTrigger(this, "LoadPage");
				}
				return _LoadPage;
			}
			set {
				_LoadPage = value;
			}
		}
		public virtual Init Init {
			get {
				if ((_Init == null)) {
					_Init = new Init();
				}
				return _Init;
			}
			set {
				_Init = value;
			}
		}
		public virtual WaitToTransition WaitToTransition {
			get {
				if ((_WaitToTransition == null)) {
					_WaitToTransition = new WaitToTransition();
				}
				return _WaitToTransition;
			}
			set {
				_WaitToTransition = value;
			}
		}
		public virtual LoadingPage LoadingPage {
			get {
				if ((_LoadingPage == null)) {
					_LoadingPage = new LoadingPage();
				}
				return _LoadingPage;
			}
			set {
				_LoadingPage = value;
			}
		}
		public virtual CancelLoad CancelLoad {
			get {
				if ((_CancelLoad == null)) {
					_CancelLoad = new CancelLoad();
				}
				return _CancelLoad;
			}
			set {
				_CancelLoad = value;
			}
		}
		/// <summary>
		/// Each state follows the same order: create the transition from source to target, add it
		/// to Transitions, map the trigger to it with AddTrigger on the source, point the state at
		/// this machine, then add the state to the list.
		/// </summary>
		public override void Compose(List<State> states) {
			base.Compose(states);
			Init.InitDone = new StateTransition("InitDone", Init, WaitToTransition);
			this.Transitions.Add(Init.InitDone);
			Init.AddTrigger(InitDone, Init.InitDone);
			Init.StateMachine = this;
			states.Add(Init);
			WaitToTransition.LoadPage = new StateTransition("LoadPage", WaitToTransition, LoadingPage);
			this.Transitions.Add(WaitToTransition.LoadPage);
			WaitToTransition.AddTrigger(LoadPage, WaitToTransition.LoadPage);
			WaitToTransition.StateMachine = this;
			states.Add(WaitToTransition);
			// LoadingPage is the only state given two transitions, one per trigger: Cancel leads
			// to CancelLoad and FinishedLoading leads back to WaitToTransition.
			LoadingPage.Cancel = new StateTransition("Cancel", LoadingPage, CancelLoad);
			this.Transitions.Add(LoadingPage.Cancel);
			LoadingPage.FinishedLoading = new StateTransition("FinishedLoading", LoadingPage, WaitToTransition);
			this.Transitions.Add(LoadingPage.FinishedLoading);
			LoadingPage.AddTrigger(Cancel, LoadingPage.Cancel);
			LoadingPage.AddTrigger(FinishedLoading, LoadingPage.FinishedLoading);
			LoadingPage.StateMachine = this;
			states.Add(LoadingPage);
			// CancelLoad does not lead back to LoadingPage; Wait sends it to WaitToTransition,
			// where LoadPage has to be fired again to reload.
			CancelLoad.Wait = new StateTransition("Wait", CancelLoad, WaitToTransition);
			this.Transitions.Add(CancelLoad.Wait);
			CancelLoad.AddTrigger(Wait, CancelLoad.Wait);
			CancelLoad.StateMachine = this;
			states.Add(CancelLoad);
		}
	}
}
