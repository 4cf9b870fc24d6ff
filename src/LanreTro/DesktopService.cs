/*
 * Turns service method names into HTTP requests against a REST API. Call picks a URL template for
 * each name, and ParseTemplate fills in the connection values held by a DesktopConnectionHelper. A
 * new DatabaseRequest or DownloadRequest component is then added to the receiver object to run
 * each request. "SetUnityResponseHandler" must be called first, because it sets both the receiver
 * object and the helper that every other request branch reads.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;


namespace LanreTro
{
    #region IService Implementation

    public class DesktopService : IDisposable, IService
    {

        /// <summary>
        /// Set by name in the SetUnityResponseHandler case. Every request component is added to
        /// this object, and DownloadRequest sends its replies with SendMessage on this same object.
        /// </summary>
        GameObject ServiceReceiver;
        /// <summary>
        /// Supplies the server, session, game, device and UI-version values to ParseTemplate; it is
        /// read from the receiver object.
        /// </summary>
        DesktopConnectionHelper desktopConnectionHelper;

        /// <summary>
        /// Builds the reply message name by dropping the underscores, so "Game_LoadState" becomes
        /// "OnGameLoadStateSuccess".
        /// </summary>
        void Respond(string methodName, string response)
        {
            ServiceReceiver.SendMessage("On" + methodName.Replace("_", string.Empty) + "Success", response);
        }

        /// <summary>
        /// Call-specific values from args are inserted as their ToString text after ParseTemplate
        /// has run; a call that needs args[0] or args[1] but passes fewer arguments throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "Achievement_GetAllAchievements":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/user/game/{gameid}/achievement/list/view.json;jsessionid={sessionid}"));
                   
                    break;
                case "Achievement_SetAchievementComplete":
                    // Placeholders for a single call are replaced after the shared ones, so
                    // args[0] = 7 yields ".../user/achievement/7/set-complete/...".
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/user/achievement/{achievementid}/set-complete/view.json;jsessionid={sessionid}").Replace("{achievementid}", args[0].ToString()));

                    break;
                case "Analytics_ApplicationEvent":
                    
                  
                    break;
                case "Analytics_EndGame":


                    break;
                case "Analytics_GameEvent":
                    // In a plain string the doubled braces are literal characters, so args[0] =
                    // "level:3" gives the query "?HashMap{level:3}"; args[1] fills the {event}
                    // segment.
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/analytics/game-event/{gameid}/event/{event}/view.json?HashMap{{hashmap}}").Replace("{hashmap}",args[0].ToString()).Replace("{event}",args[1].ToString()));

                    break;
                case "Analytics_StartGame":


                    break;
                case "Game_LoadState":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{gameid}/state/view.json;jsessionid={sessionid}"));

                       
                    break;
                case "Game_SaveState":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{gameid}/save-state/view.json;jsessionid={sessionid}?data={data}").Replace("{data}",args[0].ToString()));

                  
                    break;
                case "InAppPurchase_GetItemsForPurchase":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{gameid}/products/view.json;jsessionid={sessionid}"));

                   
                    break;
                case "InAppPurchase_GetPurchasedItems":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{gameid}/products/purchased/view.json;jsessionid={sessionid}"));
                 
                    break;
                case "InAppPurchase_GetPurchasedItemURL":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{itemid}/url/view.json;jsessionid={sessionid}").Replace("{itemid}",args[0].ToString()));

                  
                    break;
                case "InAppPurchase_PurchaseItem":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/wallet/payment/game/{gameid}/product/{itemid}/init-transaction/do/view.json;jsessionid={sessionid}").Replace("{itemid}",args[0].ToString()));

                  
                    break;
                case "LeaderBoard_GetNearest":

                  
                    break;
                case "LeaderBoard_GetRange":

                    break;
                case "LeaderBoard_GetTop50":
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{gameid}/leadrboard/top50/view.json;jsessionid={sessionid}"));

                    break;
                case "LeaderBoard_SaveScore":
                    // args[0] fills the score segment and args[1] fills the data query value.
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request(methodName,ParseTemplate("http://{server}/api/rest/game/{gameid}/save-score/{score}/extend/view.json;jsessionid={sessionid}?data={data}").Replace("{score}",args[0].ToString()).Replace("{data}",args[1].ToString()));

                   
                    break;
                case "SetUnityResponseHandler":
                    // The name must match an active GameObject that also carries a
                    // DesktopConnectionHelper, because both are dereferenced straight away;
                    // GameObject.Find returns null when no such object exists.
                    ServiceReceiver = GameObject.Find((string)args[0]);
                    desktopConnectionHelper = ServiceReceiver.GetComponent<DesktopConnectionHelper>();

                    // Starts a request tagged "Connect" whose URL uses only the device, device id,
                    // server and UI-version values, with no session id.
                    ServiceReceiver.AddComponent<DatabaseRequest>().Request("Connect", ParseTemplate("http://{server}/api/rest/connect/stick/{device}/{deviceid}/view.json?uiversion={uiversion}"));
                        
                   
                    break;
                case "DownloadPackage":
                    // Downloads take a complete URL in args[0] and do not go through templating.
                    ServiceReceiver.AddComponent<DownloadRequest>().Request(methodName,args[0].ToString());
                    break;
                case "DownloadResource":
                    ServiceReceiver.AddComponent<DownloadRequest>().Request(methodName,args[0].ToString());
                    break;
            }
        }

        /// <summary>
        /// Replaces each shared placeholder with the helper's current value and leaves placeholders
        /// it does not know, such as {itemid}, for the caller. For example, "{server}/{gameid}"
        /// with Server "s" and GameID "9" becomes "s/9". String.Replace removes a placeholder whose
        /// value is null. The helper must already be set.
        /// </summary>
        public string ParseTemplate(string template)
        {
            template = template.Replace("{device}",desktopConnectionHelper.Device);
            template = template.Replace("{deviceid}",desktopConnectionHelper.DeviceID);
            template = template.Replace("{server}",desktopConnectionHelper.Server);
            template = template.Replace("{uiversion}",desktopConnectionHelper.UiVersion);
            template = template.Replace("{sessionid}",desktopConnectionHelper.SessionID);
            template = template.Replace("{gameid}",desktopConnectionHelper.GameID);

            return template;

        }

        #region IDisposable implementation

        /// <summary>
        /// Holds no resources, so disposing does nothing.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

    }



    #endregion

}
