/*
 * Controller for the show-during-menu view model; its initializer only calls the generated base
 * and adds no behavior.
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
	public class ShowDuringMenuController : ShowDuringMenuControllerBase
	{
		public ShowDuringMenuController ()
			: base ()
		{
		}

		public override void InitializeShowDuringMenu(ShowDuringMenuViewModel viewModel)
		{
			base.InitializeShowDuringMenu(viewModel);
		}
	}
}
