/*
 * Show publishes a request for the send-message popup and passes the useMenuVersion flag.
 */
using UnityEngine;
using notifyus;

public class ShowSendMessage : MonoBehaviour
{
    public bool useMenuVersion;

    public void Show()
    {
        notifyus.SendMessage.showSendMessagePopup.OnNext(useMenuVersion);
    }
}
