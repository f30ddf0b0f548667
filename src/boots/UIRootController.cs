/*
 * Controller for the root UI, which shows one named menu screen beside the main buttons or hides
 * them all. It starts with the menu closed and hides it on game ready and on each page start. It
 * forwards MenuEvents show and hide requests to its commands and publishes the open state on
 * menuOpenState after each show or hide.
 */
using Invert.uFrame.MVVM;
using Invert.uFrame;
using boots;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
namespace boots
{
	public class UIRootController : UIRootControllerBase
	{
		public UIRootController ()
			: base ()
		{
		}

		public override void InitializeUIRoot(UIRootViewModel viewModel)
		{
			base.InitializeUIRoot(viewModel);
			viewModel.MenuOpen = false;
			uFrameKernel.Instance.OnEvent<GameReadyEvent>().Subscribe( e => {
				HideMenu(viewModel);
			}).DisposeWith(viewModel);
			// pageStart and pageTurn bracket a page: PageStarted stays true from a page start
			// until the next turn.
			PageEvents.instance.pageStart.Subscribe(_ => {
				viewModel.PageStarted = true;
				HideMenu(viewModel);
			});
			PageEvents.instance.pageTurn.Subscribe(_ => {
				viewModel.PageStarted = false;
			});
			var menuEvents = MenuEvents.instance;
			menuEvents.hideMenu.Subscribe(_ => {
				Publish(viewModel.HideMenu);
			});
			menuEvents.showMenu.Subscribe(s => {
				ClickShowMenu(viewModel, s);
			});
		}
		
		public override void ShowMenu(UIRootViewModel viewModel, ShowMenuCommand arg)
		{
			base.ShowMenu(viewModel, arg);
			var nothingShown = true;
			// The lambda always returns true, so All, which stops at the first false, visits every
			// screen; it serves only as a loop.
			viewModel.ScreenManager.All(vm => {
				var screenVM = vm as MenuScreenViewModel;
				if (screenVM.Name == arg.Name){
					screenVM.Shown = true;
					MenuEvents.instance.viewingMenuPage.OnNext(arg.Name);
					nothingShown = false;
				}
				else if (screenVM.Name == "MainButtons"){
					screenVM.Shown = true;
				}
				else {
					screenVM.Shown = false;
				}
				return true;
			});
			// MenuOpen is true only if some screen's name matched arg.Name. For a name no screen
			// has, MainButtons is still shown but MenuOpen becomes false.
			viewModel.MenuOpen = !nothingShown;
			MenuEvents.instance.menuOpenState.OnNext(viewModel.MenuOpen);
		}
		
		public override void HideMenu(UIRootViewModel viewModel)
		{
			base.HideMenu(viewModel);
			viewModel.ScreenManager.All(vm => {
				var screenVM = vm as MenuScreenViewModel;
				screenVM.Shown = false;
				return true;
			});
			viewModel.MenuOpen = false;
			MenuEvents.instance.menuOpenState.OnNext(viewModel.MenuOpen);
		}
		
		public override void ClickShowMenu(UIRootViewModel viewModel, string arg)
		{
			base.ClickShowMenu(viewModel, arg);
			ShowMenu(viewModel, new ShowMenuCommand{ Name = arg});
		}
	}
}
