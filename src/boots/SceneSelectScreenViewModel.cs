using uFrame.Kernel;
namespace boots
{
    /// <summary>
    /// The concrete page-select view model that Graph0Builder registers. The computed values
    /// (InitializationComplete, ViewingIndex, NextForwardName, NextBackName) keep the base's defaults here.
    /// </summary>
    public class SceneSelectScreenViewModel : SceneSelectScreenViewModelBase
    {
        public SceneSelectScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
