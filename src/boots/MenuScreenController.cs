/*
 * Controller for the menu screen view model; initialization and the DoAction and DoHideMenu
 * commands each only call the base implementation, so all their behavior comes from the base
 * class.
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
	public class MenuScreenController : MenuScreenControllerBase
	{
		public MenuScreenController ()
			: base ()
		{
		}

		public override void InitializeMenuScreen(MenuScreenViewModel viewModel)
		{
			base.InitializeMenuScreen(viewModel);
		}
		
		public override void DoAction(MenuScreenViewModel viewModel)
		{
			base.DoAction(viewModel);
		}
		
		public override void DoHideMenu(MenuScreenViewModel viewModel)
		{
			base.DoHideMenu(viewModel);
		}
	}
}
