/*
 * Controller for the page-select screen. Forward and Back both pass through GoToPage, which hides
 * the menu, records the page in ViewingPage and broadcasts it on PageEvents.currentPage. The
 * Android back button either closes an open menu or steps Back.
 */
using Invert.uFrame.MVVM;
using Invert.uFrame;
using boots;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using System;
using UniRx;
using UnityEngine;
namespace boots
{
	public class SceneSelectScreenController : SceneSelectScreenControllerBase
	{
		
		/// <summary>
		/// Holds only the menuOpenState subscription made in the initializer.
		/// </summary>
		private CompositeDisposable garbage = new CompositeDisposable();
		
		
		public SceneSelectScreenController ()
			: base ()
		{
		}

		public override void InitializeSceneSelectScreen(SceneSelectScreenViewModel viewModel)
		{
			base.InitializeSceneSelectScreen(viewModel);
			// The first menuOpenState value disposes garbage, which ends this same subscription,
			// so later values are not handled.
			MenuEvents.instance.menuOpenState.Subscribe( b => {garbage.Dispose();}).AddTo(garbage);
			// When the kernel reports the game is ready, the view model's InitTransList command is
			// fired.
			uFrameKernel.Instance.OnEvent<GameReadyEvent>().Subscribe( e => {
				 viewModel.InitTransList.OnNext(new InitTransListCommand());
			}).DisposeWith(viewModel);
			// On a back press, an open menu is hidden first. Otherwise Back runs only when pages
			// may turn and the current page is not "Title".
			PageEvents.instance.androidBackBtnHit.Subscribe( s => {
				if (UIRoot.MenuOpen){
					UIRoot.HideMenu.Publish(); 
				}
				else if (viewModel.CanTurnPages){
					if (viewModel.ViewingPage == "Title"){
						return;
					}
					Back(viewModel);
				}

			}).DisposeWith(viewModel);

		}
		
		public override void GoToPage(SceneSelectScreenViewModel viewModel, string arg)
		{
			base.GoToPage(viewModel, arg);
			UIRoot.HideMenu.OnNext(new HideMenuCommand());
			viewModel.ViewingPage = arg;
			PageEvents.instance.currentPage.OnNext(arg);
			// Cleared last, so the true set by Forward is seen only while the base GoToPage and
			// the menu hide run, and it is false once navigation ends.
			viewModel.ForwardSelected = false;
		}
		
		public override void Forward(SceneSelectScreenViewModel viewModel)
		{
			base.Forward(viewModel);
			viewModel.ForwardSelected = true;
			GoToPage(viewModel, viewModel.NextForwardName);
		}
		
		public override void Back(SceneSelectScreenViewModel viewModel)
		{
			base.Back(viewModel);
			viewModel.ForwardSelected = false;
			GoToPage(viewModel, viewModel.NextBackName);
		}
		
		public override void InitTransList(SceneSelectScreenViewModel viewModel)
		{
			base.InitTransList(viewModel);
		}
		
		public override void OnPageLoad(SceneSelectScreenViewModel viewModel, OnPageLoadCommand arg)
		{
			base.OnPageLoad(viewModel, arg);
		}
		
		public override void CancelLoadSeq(SceneSelectScreenViewModel viewModel)
		{
			base.CancelLoadSeq(viewModel);
		}
		
		public override void PageLoadComplete(SceneSelectScreenViewModel viewModel)
		{
			base.PageLoadComplete(viewModel);
		}
	}
}
