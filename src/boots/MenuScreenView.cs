using UnityEngine;
using uFrame.MVVM;
namespace boots
{
    /// <summary>
    /// A menu screen shows and hides through a CanvasGroup on its object (added when missing): hidden, it
    /// is fully transparent and takes no input.
    /// </summary>
    public class MenuScreenView : MenuScreenViewBase
    {
        public MenuScreenView() :
                base()
        {
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }

        public override void Bind()
        {
            base.Bind();
        }

        public override void ShownChanged(bool shown)
        {
            CanvasGroup group = this.GetComponent<CanvasGroup>();
            if (group == null)
            {
                group = this.gameObject.AddComponent<CanvasGroup>();
            }
            group.alpha = shown ? 1f : 0f;
            group.interactable = shown;
            group.blocksRaycasts = shown;
        }
    }
}
