using uFrame.MVVM;
namespace boots
{
    /// <summary>
    /// The commands that the view models' signals carry. Sender is the view model that sent the command;
    /// the argument fields carry what the matching Execute method was given.
    /// </summary>
    public class ShowMenuCommand : ViewModelCommand
    {
        public string Name { get; set; }
    }

    public class HideMenuCommand : ViewModelCommand
    {
    }

    public class ClickShowMenuCommand : ViewModelCommand
    {
        public string Argument { get; set; }
    }

    public class DoActionCommand : ViewModelCommand
    {
    }

    public class DoHideMenuCommand : ViewModelCommand
    {
    }

    public class GoToPageCommand : ViewModelCommand
    {
        public string Argument { get; set; }
    }

    public class ForwardCommand : ViewModelCommand
    {
    }

    public class BackCommand : ViewModelCommand
    {
    }

    public class InitTransListCommand : ViewModelCommand
    {
    }

    public class OnPageLoadCommand : ViewModelCommand
    {
        public string page { get; set; }
    }

    public class CancelLoadSeqCommand : ViewModelCommand
    {
    }

    public class PageLoadCompleteCommand : ViewModelCommand
    {
    }

    public class DoTransitionCommand : ViewModelCommand
    {
    }

    public class LangChangeCommand : ViewModelCommand
    {
    }
}
