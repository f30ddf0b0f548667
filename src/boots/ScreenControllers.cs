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
	/// <summary>
	/// These add no behaviour of their own; each override defers to the generated base initialisation.
	/// </summary>
	public class InGameScreenController : InGameScreenControllerBase
	{
		public InGameScreenController ()
			: base ()
		{
		}

		public override void InitializeInGameScreen(InGameScreenViewModel viewModel)
		{
			base.InitializeInGameScreen(viewModel);
		}
	}

	public class ContinueFromLastScreenController : ContinueFromLastScreenControllerBase
	{
		public ContinueFromLastScreenController ()
			: base ()
		{
		}

		public override void InitializeContinueFromLastScreen(ContinueFromLastScreenViewModel viewModel)
		{
			base.InitializeContinueFromLastScreen(viewModel);
		}
	}

	public class AutoPlayScreenController : AutoPlayScreenControllerBase
	{
		public AutoPlayScreenController ()
			: base ()
		{
		}

		public override void InitializeAutoPlayScreen(AutoPlayScreenViewModel viewModel)
		{
			base.InitializeAutoPlayScreen(viewModel);
		}
	}
}
