using uFrame.Kernel;
namespace boots
{
    /// <summary>
    /// The concrete page-select view model that Graph0Builder registers. It fills in the computed
    /// values the base leaves open: InitializationComplete follows Initialized, ViewingIndex is the
    /// position of ViewingPage in FullTransitionList, and NextForwardName and NextBackName are the
    /// nearest pages on either side of it that are not in IgnorePageList.
    /// </summary>
    public class SceneSelectScreenViewModel : SceneSelectScreenViewModelBase
    {
        public SceneSelectScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override bool ComputeInitializationComplete()
        {
            return Initialized;
        }

        /// <summary>
        /// -1 while ViewingPage is not in the list. The position counts every page, ignored ones
        /// too, so that each page has its own index and the neighbours are recomputed on every
        /// change of page; the ignored pages are skipped when the neighbours are looked for.
        /// </summary>
        public override int ComputeViewingIndex()
        {
            return FullTransitionList.IndexOf(ViewingPage);
        }

        /// <summary>
        /// The first page after the viewed one that is not ignored; at the end of the book it is
        /// the viewed page itself, so a turn there goes nowhere.
        /// </summary>
        public override string ComputeNextForwardName()
        {
            return Neighbour(1);
        }

        /// <summary>
        /// The first page before the viewed one that is not ignored; on the first page it is the
        /// viewed page itself.
        /// </summary>
        public override string ComputeNextBackName()
        {
            return Neighbour(-1);
        }

        string Neighbour(int step)
        {
            for (int i = ViewingIndex + step; i >= 0 && i < FullTransitionList.Count; i += step)
            {
                if (!IgnorePageList.Contains(FullTransitionList[i]))
                    return FullTransitionList[i];
            }
            return ViewingPage;
        }
    }
}
