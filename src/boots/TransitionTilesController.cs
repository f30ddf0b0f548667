/*
 * Controller for transition tiles. DoTransition sends the tile's TransitionName as the page
 * argument of a GoToPage command on its scene view model, while initialization and LangChange only
 * call the base.
 */
using Invert.uFrame.MVVM;
using Invert.uFrame;
using boots;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;
namespace boots
{
	public class TransitionTilesController : TransitionTilesControllerBase
	{
		public TransitionTilesController ()
			: base ()
		{
		}

		public override void InitializeTransitionTiles(TransitionTilesViewModel viewModel)
		{
			base.InitializeTransitionTiles(viewModel);
		}
		
		public override void DoTransition(TransitionTilesViewModel viewModel)
		{
			base.DoTransition(viewModel);
			viewModel.SceneViewModel.GoToPage.OnNext(new GoToPageCommand{ Argument = viewModel.TransitionName});
		}
		
		public override void LangChange(TransitionTilesViewModel viewModel)
		{
			base.LangChange(viewModel);
		}
	}
}
