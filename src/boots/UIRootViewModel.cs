/*
 * Extends the generated root view model base with a constructor that hands the event aggregator to
 * the base, plus an injected manager of menu screen view models.
 */
using uFrame.MVVM;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.ECS;
namespace boots
{
    public class UIRootViewModel : UIRootViewModelBase
    {
        public UIRootViewModel(IEventAggregator aggregator): base(aggregator)
        {
        }
    
        /// <summary>
        /// Set by the uFrame dependency container because of this attribute, so it holds null until
        /// injection has run.
        /// </summary>
        [uFrame.IOC.Inject]
        public uFrame.MVVM.IViewModelManager<MenuScreenViewModel> ScreenManager
        {
            get;
            set;
        }
    }
}
