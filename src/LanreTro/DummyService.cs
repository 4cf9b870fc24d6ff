/*
 * Answers service calls without any network access. Call replies at once, within the same call, by
 * sending an "On…Success" message to the receiver object with canned JSON, "OK" or a fixed file
 * name. As with the live service, "SetUnityResponseHandler" must be called first to set that
 * receiver; until then ServiceReceiver is null.
 */
using UnityEngine;
using System;


namespace LanreTro
{
    public class DummyService : IDisposable, IService
    {

        GameObject ServiceReceiver;
        /// <summary>
        /// A fixed JSON reply, used for all three leaderboard queries.
        /// </summary>
        string LeaderBoard_GetTop50 = "{\"sid\":\"4AE461D6786DE1A36841CB71E48751BA\",\"body\":[{\"userPlayTag\":\"sampleplayer\",\"avatarId\":1,\"score\":3655,\"position\":1,\"extendDetail\":null}],\"time\":\"1374680060526\"}";
        /// <summary>
        /// A fixed JSON reply for the achievement list.
        /// </summary>
        string Achievement_GetAllAchievements = "{\"sid\":\"B05547B6CBA1F04DE71D85D5A2D2933D\",\"body\":[{\"id\":39,\"xpValue\":0,\"achievementType\":\"GAME\",\"achievementName\":\"a1\",\"isCurrentUserOwner\":0,\"fileName\":\"0429a79bad2ff50fa28e6746e218727c.png\",\"fileUrl\":\"http://203.0.113.33/portal_static_resources//graphics/achievements/0429a79bad2ff50fa28e6746e218727c.png\",\"description\":null},{\"id\":41,\"xpValue\":0,\"achievementType\":\"GAME\",\"achievementName\":\"a2\",\"isCurrentUserOwner\":0,\"fileName\":null,\"fileUrl\":null,\"description\":null}],\"time\":\"1374763721605\"}";



        #region IService Members

        #region IDisposable implementation

        public void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Drops the underscores and wraps the name, so "LeaderBoard_GetTop50" becomes
        /// "OnLeaderBoardGetTop50Success"; SendMessage logs an error when no component on the
        /// receiver has a method of that name.
        /// </summary>
        void Respond(string methodName, string response)
        {
            ServiceReceiver.SendMessage("On" + methodName.Replace("_", string.Empty) + "Success", response);
        }


        /// <summary>
        /// The args are never read; only the method name decides the reply.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "Achievement_GetAllAchievements":
                    Respond(methodName, Achievement_GetAllAchievements);
                    break;
                case "Achievement_SetAchievementComplete":
                    Respond(methodName, "OK");

                    break;
                case "Analytics_ApplicationEvent":
                    Respond(methodName, "OK");
                  
                    break;
                case "Analytics_EndGame":
                    Respond(methodName, "OK");


                    break;
                case "Analytics_GameEvent":
                    Respond(methodName, "OK");

                    break;
                case "Analytics_StartGame":
                    Respond(methodName, "OK");


                    break;
                case "Game_LoadState":

                    Respond(methodName, "OK");
                       
                    break;
                case "Game_SaveState":
                    Respond(methodName, "OK");

                  
                    break;
                case "InAppPurchase_GetItemsForPurchase":
                   
                   
                    break;
                case "InAppPurchase_GetPurchasedItems":
                  
                    break;
                case "InAppPurchase_GetPurchasedItemURL":
                  
                    break;
                case "InAppPurchase_PurchaseItem":
                    Respond(methodName, "OK");
                  
                    break;
                case "LeaderBoard_GetNearest":
                    // The nearest and range queries get the same top-50 payload, each under its
                    // own message name.
                    Respond(methodName, LeaderBoard_GetTop50);

                  
                    break;
                case "LeaderBoard_GetRange":
                    Respond(methodName, LeaderBoard_GetTop50);

                    break;
                case "LeaderBoard_GetTop50":
                    Respond("LeaderBoard_GetTop50", LeaderBoard_GetTop50);
                   
                    break;
                case "LeaderBoard_SaveScore":
                    Respond(methodName, "OK");
                   
                    break;
                case "SetUnityResponseHandler":
                    // This is the only case that sets the receiver; GameObject.Find returns null
                    // when no active object has the given name.
                    ServiceReceiver = GameObject.Find((string)args[0]);
                   
                    break;
                case "DownloadPackage":

                    // The reply message is "OnDownloadPackageSuccess", which
                    // ServiceResponseHandler forwards as a download success carrying this fixed
                    // file name.
                    Respond(methodName, "somefile.zip");
                  
                    break;
                case "DownloadResource":
                    Respond(methodName, "somefile.txt");
                 
                    break;
            }
        }

        #endregion
    }

}
