/*
 * Defines six state machine states. Each names itself with a fixed string and holds one or two
 * outgoing StateTransition objects that callers assign through properties. A state's ...Transition
 * method hands its stored transition to the base State.Transition, so the transition must be
 * assigned before the method is called. Nothing in these classes links one state to another.
 */
using Invert.StateMachine;
namespace boots
{
    public class Hidden : State
    {
        
        /// <summary>
        /// Null until assigned through ShowMenu; ShowMenuTransition passes whatever is held here.
        /// </summary>
        private StateTransition _ShowMenu;

		public StateTransition ShowMenu
		{
			get {return _ShowMenu;}
			set
			{
				_ShowMenu = value;
			}
		}
         
        /// <summary>
        /// Fixed label for this state; renaming the class does not change it.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Hidden";
            }
        }
        
        public virtual void ShowMenuTransition()
        {
            Transition(this.ShowMenu);
        }
    }
    
    public class Shown : State
    {
        
        /// <summary>
        /// Shown's only exit, mirroring Hidden's ShowMenu.
        /// </summary>
        private StateTransition _HideMenu;

		public StateTransition HideMenu
		{
			get {return _HideMenu;}
			set
			{
				_HideMenu = value;
			}
		}
         
        public override string Name
        {
            get
            {
                return "Shown";
            }
        }
        
        public virtual void HideMenuTransition()
        {
            Transition(this.HideMenu);
        }
    }
    
    /// <summary>
    /// Starting-point state whose single exit is InitDone.
    /// </summary>
    public class Init : State
    {
        
        private StateTransition _InitDone;

		public StateTransition InitDone
		{
			get {return _InitDone;}
			set
			{
				_InitDone = value;
			}
		}
         
        public override string Name
        {
            get
            {
                return "Init";
            }
        }
        
        public virtual void InitDoneTransition()
        {
            Transition(this.InitDone);
        }
    }
    
    /// <summary>
    /// Waits until LoadPageTransition fires the LoadPage transition.
    /// </summary>
    public class WaitToTransition : State
    {
        
        private StateTransition _LoadPage;

		public StateTransition LoadPage
		{
			get {return _LoadPage;}
			set
			{
				_LoadPage = value;
			}
		}
         
        public override string Name
        {
            get
            {
                return "WaitToTransition";
            }
        }
        
        public virtual void LoadPageTransition()
        {
            Transition(this.LoadPage);
        }
    }
    
    /// <summary>
    /// The only state with two exits; which one fires depends on whether the caller invokes
    /// CancelTransition or FinishedLoadingTransition.
    /// </summary>
    public class LoadingPage : State
    {
        
        private StateTransition _Cancel;
        
        private StateTransition _FinishedLoading;

		public StateTransition Cancel
		{
			get {return _Cancel;}
			set
			{
				_Cancel = value;
			}
		}

		public StateTransition FinishedLoading
		{
			get {return _FinishedLoading;}
			set
			{
				_FinishedLoading = value;
			}
		}
         
        public override string Name
        {
            get
            {
                return "LoadingPage";
            }
        }
        
        /// <summary>
        /// Passes _Cancel, so it must have been assigned first, just like FinishedLoading.
        /// </summary>
        public virtual void CancelTransition()
        {
            Transition(this.Cancel);
        }
        
        public virtual void FinishedLoadingTransition()
        {
            Transition(this.FinishedLoading);
        }
    }
    
    /// <summary>
    /// Its single exit is Wait, fired by WaitTransition.
    /// </summary>
    public class CancelLoad : State
    {
        
        private StateTransition _Wait;

		public StateTransition Wait
		{
			get {return _Wait;}
			set
			{
				_Wait = value;
			}
		}
         
        public override string Name
        {
            get
            {
                return "CancelLoad";
            }
        }
        
        public virtual void WaitTransition()
        {
            Transition(this.Wait);
        }
    }
}
