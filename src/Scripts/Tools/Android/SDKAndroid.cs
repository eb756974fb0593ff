/*
 * Bridges to the Android activity. The UnityPlayer Java class and its currentActivity are looked
 * up once and cached, JavaCall invokes an activity method by name, and each Request_ method calls
 * one named method with a log string or a URL. Send_GetAuthTokenAndUserID parses the reply string
 * into CommData.
 */
using UnityEngine;
using System;
using Candy;
using Debug = Candy.Debug;

public static class SDKAndroid
{
    //通信包名
    private const string NAME_JAVA_CLASS = "com.unity3d.player.UnityPlayer";
    // 通信变量：Activity对象
    private const string NAME_JAVA_OBJECT_CURRENT = "currentActivity";

    private static AndroidJavaClass _jc;
    private static AndroidJavaObject _jao;


    // Java类通信
    public static AndroidJavaClass JavaClass
    {
        get
        {
            if (_jc == null)
            {
                _jc = new AndroidJavaClass(NAME_JAVA_CLASS);
            }

            return _jc;
        }
    }

    // Java 对象通信
    public static AndroidJavaObject JavaActivityObject
    {
        get
        {
            if (_jao == null)
            {
                // The activity is read once and cached, so later calls keep using that same
                // object.
                _jao = JavaClass.GetStatic<AndroidJavaObject>(NAME_JAVA_OBJECT_CURRENT);
            }

            return _jao;
        }
    }

    // JAVA通信
    public static void JavaCall(string methodName, params object[] args)
    {
        JavaActivityObject.Call(methodName, args);
    }

    // JAVA通信
    public static T JavaCall<T>(string methodName, params object[] args)
    {
        return JavaActivityObject.Call<T>(methodName, args);
    }

    // 请求获取用户信息
    public static void Request_GetAuthTokenAndUserID()
    {
        JavaCall("requestGetAuthTokenAndUserID", ">>>>>>>成功执行AndroidSDK—Request_GetAuthTokenAndUserID()方法！");
    }

    // 请求加载宠物太空项目
    public static void Request_LoadPetSpaceProject()
    {
        JavaCall("requestLoadPetSpaceProject", ">>>>>>>成功执行AndroidSDK—Request_LoadPetSpaceProject()方法！");
    }

    // 请求跳转至H5活动页面
    public static void Request_JumpToHM5Activity(string url)
    {
        JavaCall("requestJumpToHM5Activity", url);
    }

    // 请求打开商店
    public static void Request_ShowShop()
    {
        JavaCall("requestShowShop", ">>>>>>>成功执行AndroidSDK—Request_ShowShop()方法！");
    }

    // 请求退出游戏
    public static void Request_UnityQuit()
    {
        JavaCall("requestUnityQuit", ">>>>>>>成功执行AndroidSDK—Request_UnityQuit()方法！");
    }
    
    // 发送Token 和 User id
    public static void Send_GetAuthTokenAndUserID(string info)
    {
        // Expects exactly "token,userId,environment". For "abc,42,dev" the token is abc and UserID
        // is 42, while any extra or missing comma rejects the whole string.
        string[] result = info.Split(',');
        if (result.Length != 3)
        {
            UnityEngine.Debug.LogError("获取Token和UserID错误！");
            return;
        }

        CommData.Auth_token = result[0];
        // A non-numeric id leaves UserID at 0, since TryParse sets its out value on failure; the
        // third part is only logged.
        int.TryParse(result[1], out CommData.UserID);

        Debug.Log("<<<<<<<成功接收AndroidSDK—Send_GetAuthTokenAndUserID()方法！userid=" + result[1] + " environment:" + result[2]);
        Debug.Log("<<<<<<<成功接收AndroidSDK—Send_GetAuthTokenAndUserID()方法 local！userid=" + CommData.UserID.ToString() + " environment:" + GlobalDefine.MODE_ENVIRONMENT.ToString());
    }
}
