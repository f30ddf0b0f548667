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
	/// These add no behaviour of their own to the generated bases.
	/// </summary>
	public class InGameScreenController : InGameScreenControllerBase
	{
		public InGameScreenController ()
			: base ()
		{
		}
	}

	public class ContinueFromLastScreenController : ContinueFromLastScreenControllerBase
	{
		public ContinueFromLastScreenController ()
			: base ()
		{
		}
	}

	public class AutoPlayScreenController : AutoPlayScreenControllerBase
	{
		public AutoPlayScreenController ()
			: base ()
		{
		}
	}
}
