/*
 * Buy hands the purchase over to the page hosting a web build through an external call, and the
 * private methods handle Facebook login and purchase results. A successful result either sets the
 * full-version flag on InAppPurchaseHandler or pushes a SuccessfulPurchase event to the menu.
 * Login outcomes are only recorded as text in lastResponse.
 */
using System.Collections.Generic;
using Facebook;
using MiniJSON;
using UnityEngine;

public class FBBuy : MonoBehaviour
{
    private string lastResponse;

    public GameObject hide;

    private void Awake()
    {
    }

    public void Buy()
    {
        // Calls the JavaScript function purchaseApp on the hosting page, and nothing in this
        // method waits for a reply.
        Application.ExternalCall("purchaseApp");
    }

    private void CallFBLogin()
    {
        // Goes straight to Pay when already logged in, and otherwise initialises the SDK so that
        // Inited can start the login.
        if (FB.IsLoggedIn)
            Pay();
        else
            FB.Init(new InitDelegate(Inited), null);
    }

    private void Inited()
    {
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    private void LoginCallback(FBResult result)
    {
        if (result.Error != null)
            lastResponse = "Error Response:\n" + result.Error;
        else if (!FB.IsLoggedIn)
            lastResponse = "Login cancelled by Player";
        else
            lastResponse = "Login was successful!";
    }

    private void PayCallback(string status)
    {
        // Only the exact status complete counts as a success, and any other value only prints a
        // log line.
        if (status == "complete")
        {
            print("Im in!!");
            PopUpManager.instance.ShowSuccessfulPurchasePopUp();
            InAppPurchaseHandler.instance.HaveFullVersion = true;
        }
        else
        {
            print("Im not!");
        }
    }

    private void IGotFull(string status)
    {
        InAppPurchaseHandler.instance.HaveFullVersion = true;
    }

    private void Pay()
    {
        print("I Pay!");
    }

    private void PayDone(FBResult result)
    {
        // Parses the response text as JSON. Success here needs the status completed, whereas
        // PayCallback looks for complete.
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        object resultObject;
        dict.TryGetValue("status", out resultObject);

        if (resultObject != null)
        {
            // The cast assumes the status value is a JSON string.
            string response = (string)resultObject;

            if (response == "completed")
            {
                MenuEvents.instance.showMenu.OnNext("SuccessfulPurchase");
            }
        }
    }
}
