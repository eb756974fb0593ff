// Part of the Unity engine stand-in: the Android host app. It prints each call, answers the login request with
// SDKSend_GetAuthTokenAndUserID("<token>,<uid>,<env>") (GAME_ANDROID_LOGIN) and ends the program on quit.
using System;

namespace UnityEngine
{
    /// <summary> 安卓宿主替身 </summary>
    internal static class AndroidHost
    {
        public static void Call(string method, object[] args)
        {
            Player.Write("android: " + method + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
            switch (method)
            {
                case "requestGetAuthTokenAndUserID":
                    string login = Environment.GetEnvironmentVariable("GAME_ANDROID_LOGIN") ?? "token-1,1,Release";
                    Player.SendMessage("GameManager", "SDKSend_GetAuthTokenAndUserID", login);
                    break;
                case "requestUnityQuit":
                    Player.Quit();
                    break;
            }
        }
    }
}
