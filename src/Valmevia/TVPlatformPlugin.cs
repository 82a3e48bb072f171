/*
 * Sends SDK messages to the Android side as JSON by calling onReceiveUnityMessage on the current
 * Unity activity. It also builds order IDs from the current time plus random letters and digits.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Valmevia
{
    class TVPlatformPlugin:PlatformPlugin
    {
        const string chs = "qwertyuiopasdfghjklzxcvbnm";

        AndroidJavaObject activity;

        protected override void SDKCall(JsonData data)
        {

            Debuger.Log("SDKCall AndroidPlatformPlugin");

            // The activity is looked up once through UnityPlayer.currentActivity and cached for
            // later calls.
            if (activity == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }



            activity.Call("onReceiveUnityMessage", data.ToJson());
       }
        /// <summary>
        /// 获取订单ID
        /// </summary>
        /// <returns></returns>
        public static string GetShopID()
        {
            // The ID is a 14-character timestamp, then 6 letters, then a 4-digit number from
            // Range(1000, 9999), for 24 characters in all.
            string str = System.DateTime.Now.ToString("yyyyMMddhhmmss");
            str += GetChar(chs, 6);
            str += RandomHelper.Range(1000, 9999);
            return str;
        }
        
        public static string GetChar(string rndChar, int num)
        {
            
            // A null or empty rndChar gives an empty string.
            if (string.IsNullOrEmpty(rndChar))
            {
                return "";
            }
            else
            {
                string str = "";
                for (int i = 0; i < num; i++)
                {

                    str += chs[RandomHelper.Range(0, rndChar.Length-1)].ToString();
                }
                return str;
            }
        }
    }
}
