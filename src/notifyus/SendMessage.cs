using UniRx;

namespace notifyus
{
    /// <summary>
    /// Asks for the "send us a message" popup. The value says whether the menu's version of the
    /// popup is wanted (ShowSendMessage.useMenuVersion).
    /// </summary>
    public class SendMessage
    {
        public static Subject<bool> showSendMessagePopup = new Subject<bool>();
    }
}
