/*
 * Sends the game's signed HTTP requests to its server and turns each JSON reply into updates of
 * the shared CommData state, on-screen feedback and C# events. Each public request method fills a
 * Hashtable with the user id, a server-adjusted timestamp and a sign computed over those fields,
 * then starts Post (or Get, for the version check) as a coroutine on GameManager, tagged with an
 * EHttpDataType. Post and Get handle transport errors with a retry-or-quit dialog and status 403
 * with a quit tip. Every other reply goes to HandleHttpData, whose switch on the tag parses a
 * type-specific root object and, on status 1, stores data and raises events. The Version reply
 * sets CommData.TimeDiffere, which every later timestamp uses, and four startup replies are
 * counted in _messageGetSuccess before OnRefreshInitDataEvent fires.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Candy;
using System.Text.RegularExpressions;
using Debug = Candy.Debug;


/// <summary>
/// 网络消息
/// </summary>
public class HttpMessage : Singleton<HttpMessage>
{
    //刷新数据事件
    //得到授权后刷新数据
    //Events
    public delegate void OnRefreshDataReadyHandler();
    /// <summary>
    /// Raised by the Authon case only when GlobalDefine.MODE_ENVIRONMENT is Debug, and by the
    /// Version case outside Debug once CommData.Auth_token is non-empty and CommData.UserID is not
    /// -1; subscribers can treat it as the point where signed requests have a usable user id.
    /// </summary>
    public event OnRefreshDataReadyHandler OnRefreshDataReadyEvent;

    //建筑
    public delegate void OnRefreshBuildingsHandler();
    /// <summary>
    /// Raised after a successful InitTmxInfo reply, once CommData.InitTmxInfo,
    /// CommData.UnlockedTmxMapId and the TmxUnLock flags have all been rebuilt from the server's
    /// map list.
    /// </summary>
    public event OnRefreshBuildingsHandler OnRefreshBuildingsEvent;

    //玩家数据
    public delegate void OnRefreshPlayerInfoHandler();
    /// <summary>
    /// Raised only for the UserInfo tag; a RefreshUserInfo reply updates CommData.UserInfo the same
    /// way but does not raise this event.
    /// </summary>
    public event OnRefreshPlayerInfoHandler OnRefreshPlayerInfoEvent;

    //新手引导
    public delegate void OnRefreshNoviceGuidanceHandler();
    /// <summary>
    /// Raised after a successful NewStepInfo reply has stored the guidance position in
    /// CommData.UserNewStepInfo.
    /// </summary>
    public event OnRefreshNoviceGuidanceHandler OnRefreshNoviceGuidanceEvent;

    //背包
    public delegate void OnRefreshBagHandler();
    /// <summary>
    /// Raised after a successful MyBag reply has replaced the contents of CommData.BagDatas.
    /// </summary>
    public event OnRefreshBagHandler OnRefreshBagEvent;

    //出售建筑
    public delegate void OnRefreshSaleBuildingCompleteHandler();
    /// <summary>
    /// Raised on a successful SaleBuild reply, before GetUserInfo is sent to reload the player's
    /// data.
    /// </summary>
    public event OnRefreshSaleBuildingCompleteHandler OnRefreshSaleBuildingCompleteEvent;

    //出售建筑失败
    public delegate void OnRefreshSaleBuildingFailHandler();
    /// <summary>
    /// Raised when a SaleBuild reply has a status other than 1, before the server message is logged
    /// and shown as a tip.
    /// </summary>
    public event OnRefreshSaleBuildingFailHandler OnRefreshSaleBuildingFailEvent;

    //购买建筑
    public delegate void OnRefreshBuyCompleteHandler();
    /// <summary>
    /// Shared by the BuyBuilding and PutBagBuild replies: both store their data in
    /// CommData.BuyCompleteInfo and raise this same event, so a subscriber cannot tell from the
    /// event alone which request finished.
    /// </summary>
    public event OnRefreshBuyCompleteHandler OnRefreshBuyCompleteEvent;

    //升级打金修复
    public delegate void OnRefreshUpgradeCompleteHandler(int buildIndex, UpgradeBuildInfo upgradeBuildInfo);
    /// <summary>
    /// Raised on a successful UpgradeBuild reply with the build_index from the reply and the same
    /// object just stored in CommData.CurrentUpgradeBuildInfo.
    /// </summary>
    public event OnRefreshUpgradeCompleteHandler OnRefreshUpgradeCompleteEvent;

    //未建成建筑的详情
    public delegate void OnRefreshBuildingDetailsCompleteHandler();
    /// <summary>
    /// Raised for the BuildingDetails tag after CommData.CurrentBuildDetail is set; BuildingUpgrade
    /// and SaleBuildingDetails write that same field but raise their own events.
    /// </summary>
    public event OnRefreshBuildingDetailsCompleteHandler OnRefreshBuildingDetailsCompleteEvent;

    //建筑升级后详情
    public delegate void OnRefreshBuildingUpgradeCompleteHandler();
    /// <summary>
    /// Raised for the BuildingUpgrade tag after CommData.CurrentBuildDetail is set from the shared
    /// build-detail endpoint.
    /// </summary>
    public event OnRefreshBuildingUpgradeCompleteHandler OnRefreshBuildingUpgradeCompleteEvent;

    //卖建筑详情
    public delegate void OnRefreshSaleBuildingDetailsCompleteHandler();
    /// <summary>
    /// Raised for the SaleBuildingDetails tag after CommData.CurrentBuildDetail is set from the
    /// shared build-detail endpoint.
    /// </summary>
    public event OnRefreshSaleBuildingDetailsCompleteHandler OnRefreshSaleBuildingDetailsCompleteEvent;

    //完成建筑
    public delegate void OnRefreshCompleteBuildHandler(CompleteBuild cb);
    /// <summary>
    /// Raised on a successful CompleteBuild reply with the parsed CompleteBuild payload, before
    /// RefreshUserInfo is sent.
    /// </summary>
    public event OnRefreshCompleteBuildHandler OnRefreshCompleteBuildEvent;

    //初始化数据
    public delegate void OnRefreshInitDataHandler();
    /// <summary>
    /// Raised whenever one of the four counted replies (UserInfo, InitTmxInfo, BuildShop,
    /// UnlockConfig) succeeds while _messageGetSuccess is 4 or more, right after the
    /// network-waiting panel is hidden.
    /// </summary>
    public event OnRefreshInitDataHandler OnRefreshInitDataEvent;

    /// <summary>
    /// Counts successful UserInfo, InitTmxInfo, BuildShop and UnlockConfig replies; it is set to 0
    /// only in OnInit and only ever grows, so once all four startup replies arrived, any later
    /// success of these types (for example GetUserInfo after a purchase, which makes it 5) hides
    /// the waiting panel and raises OnRefreshInitDataEvent again.
    /// </summary>
    private int _messageGetSuccess;
    /// <summary>
    /// Counts how many times the player chose retry in the network-error dialog; one counter is
    /// shared by every request of both Post and Get, and it goes back to 0 after any reply arrives
    /// without a transport error or when the third retry choice leads to the quit tip.
    /// </summary>
    private int _networkConnectCount;

    /// <summary>
    /// Private, so other code cannot create its own instance with new; callers reach the single
    /// object through HttpMessage.Instance, as the SaleBuild case does.
    /// </summary>
    private HttpMessage()
    { }

    ~HttpMessage()
    { }

    public override void OnCreate()
    {
        base.OnCreate();
    }

    /// <summary>
    /// Puts both counters back to 0, so the startup count of four replies and the retry count of
    /// three choices start over after each initialization.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        _messageGetSuccess = 0;
        _networkConnectCount = 0;
    }

    public override void OnRefresh()
    {
        base.OnRefresh();
    }

    public override void OnDispose()
    {
        base.OnDispose();
    }

    /// <summary>
    /// 请求方法
    /// </summary>
    /// <param name="_url"></param>传入的网址
    /// <param name="_wForm"></param>提交表单
    /// <param name="hdt"></param>本次请求的类型
    /// <returns></returns>
    private IEnumerator Post(string _url, WWWForm _wForm, EHttpDataType hdt)
    {
        // The form fields come from Tools.HttpPostForm over the Hashtable each request method
        // built, including the sign, so the body must not be changed after the sign was computed.
        UnityWebRequest postData = UnityWebRequest.Post(_url, _wForm);
        //新版本添加的字段
        postData.SetRequestHeader("app-version", CommData.appVersion);

        // Suspends the coroutine until the request finishes; nothing below runs before the server
        // replies or the transport fails.
        yield return postData.SendWebRequest();

        // A non-null error covers transport failures; any reply body is only looked at in the else
        // branch, so a failed request never reaches HandleHttpData.
        if (postData.error != null)
        {
            Debug.Log(postData.error + "-" + hdt);

            //弹窗重试或者退出
            if (Candy.MonoSingleton<UISystemMain>.Instance != null)
            {
                if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageBox != null)
                {
                    // The dialog takes two callbacks: the first quits through
                    // GameManager.SDKRequest_QuitUnity, the second is the retry path below. Both
                    // UI checks above must pass, otherwise the error is only logged and no retry
                    // or quit is offered.
                    Candy.MonoSingleton<UISystemMain>.Instance.UIMessageBox.Show(true,
                        EMessageBoxExtensions.GetTitle(EMessageBoxType.eNetworkConnectionError),
                        EMessageBoxExtensions.GetContent(EMessageBoxType.eNetworkConnectionError),
                        EMessageBoxExtensions.GetLeftButtonName(EMessageBoxType.eNetworkConnectionError),
                        EMessageBoxExtensions.GetRightButtonName(EMessageBoxType.eNetworkConnectionError), () =>
                        {
                            Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                        }, () =>
                        {
                            // The counter is raised before it is tested, so with it at 0 the first
                            // retry choice makes it 1 and resends, the second makes it 2 and
                            // resends, and the third makes it 3 and shows the quit tip instead of
                            // sending.
                            _networkConnectCount++;
                            // At 3 or more the tip tells the player the connection failed too
                            // often; its callback starts the same quit coroutine as the dialog's
                            // first button.
                            if (_networkConnectCount >= 3)
                            {
                                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                                {
                                    if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                                    {
                                        Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                            ETipsContentExtensions.GetContent(ETipsContent.NetworkConnectionFrequency),
                                            ETipsType.Normal, 2, () =>
                                            {
                                                Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                                    Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                                            }, true);
                                    }
                                }

                                // Reset here so a later failure, if the quit does not end the app,
                                // starts the three-choice count again from 0.
                                _networkConnectCount = 0;
                            }
                            else
                            {
                                // Retries by starting a fresh Post coroutine with the same URL,
                                // form and tag; this coroutine still runs on to Dispose its own
                                // request, so each attempt cleans up only its own UnityWebRequest.
                                Candy.MonoSingleton<GameManager>.Instance
                                    .StartInnerCoroutine(Post(_url, _wForm, hdt));
                            }
                        });
                }
            }
        }
        else
        {
            // Any reply that arrives clears the retry count, even one whose status later turns out
            // to be an error.
            _networkConnectCount = 0;
            // Parses the body as RootCom only to read the common status and msg; HandleHttpData
            // parses the same text again into the type-specific root.
            RootCom rc = JsonUtility.FromJson<RootCom>(postData.downloadHandler.text);
            // Status 403 ends the session: the server message is formatted into the ServerMessage
            // tip text and the tip's callback quits, and the reply is not passed to
            // HandleHttpData.
            if (rc.status == 403)
            {
                //弹窗提示玩家，账号有问题，退出游戏
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                            string.Format(ETipsContentExtensions.GetContent(ETipsContent.ServerMessage), rc.msg),
                            ETipsType.Normal, 2, () =>
                            {
                                Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                    Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                            });
                    }
                }
            }
            else
                HandleHttpData(hdt, postData.downloadHandler.text);
        }

        // Runs on every path after the reply is handled; the dialogs and tips above only register
        // callbacks, so they do not hold this coroutine open.
        postData.Dispose();
    }

    /// <summary>
    /// Same flow as Post for GET requests; only GetTimeStamp uses it, with the parameters already
    /// placed in the URL by HttpGetUrl.
    /// </summary>
    private IEnumerator Get(string _url, EHttpDataType hdt)
    {
        // No form and no sign: the Version request is the one sent before CommData.TimeDiffere is
        // known.
        UnityWebRequest getData = UnityWebRequest.Get(_url);
        //新版本添加的字段
        getData.SetRequestHeader("app-version", CommData.appVersion);

        yield return getData.SendWebRequest();

        if (getData.error != null)
        {
            Debug.Log(getData.error);

            //弹窗重试或者退出
            if (Candy.MonoSingleton<UISystemMain>.Instance != null)
            {
                if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageBox != null)
                {
                    Candy.MonoSingleton<UISystemMain>.Instance.UIMessageBox.Show(true,
                        EMessageBoxExtensions.GetTitle(EMessageBoxType.eNetworkConnectionError),
                        EMessageBoxExtensions.GetContent(EMessageBoxType.eNetworkConnectionError),
                        EMessageBoxExtensions.GetLeftButtonName(EMessageBoxType.eNetworkConnectionError),
                        EMessageBoxExtensions.GetRightButtonName(EMessageBoxType.eNetworkConnectionError), () =>
                        {
                            Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                        }, () =>
                        {
                            // Shares _networkConnectCount with Post, so failed POST retries and
                            // failed GET retries add to the same count of three.
                            _networkConnectCount++;
                            if (_networkConnectCount >= 3)
                            {
                                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                                {
                                    if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                                    {
                                        Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                            ETipsContentExtensions.GetContent(ETipsContent.NetworkConnectionFrequency),
                                            ETipsType.Normal, 2, () =>
                                            {
                                                Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                                    Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                                            }, true);
                                    }
                                }

                                _networkConnectCount = 0;
                            }
                            else
                            {
                                // Retries by starting a new Get with the same URL and tag; the
                                // earlier attempt continues to its own Dispose.
                                Candy.MonoSingleton<GameManager>.Instance
                                    .StartInnerCoroutine(Get(_url, hdt));
                            }
                        });
                }
            }
        }
        else
        {
            // A GET reply also clears the shared retry counter, regardless of the status inside
            // it.
            _networkConnectCount = 0;
            RootCom rc = JsonUtility.FromJson<RootCom>(getData.downloadHandler.text);
            // As in Post, a 403 shows the server message and quits instead of handing the reply
            // on.
            if (rc.status == 403)
            {
                //弹窗提示玩家，账号有问题，退出游戏
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                            string.Format(ETipsContentExtensions.GetContent(ETipsContent.ServerMessage), rc.msg),
                            ETipsType.Normal, 2, () =>
                            {
                                Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                    Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                            });
                    }
                }
            }
            else
                HandleHttpData(hdt, getData.downloadHandler.text);
        }

        // Frees this attempt's request after the reply or the error dialog has been dealt with.
        getData.Dispose();
    }

    /// <summary>
    /// 处理接口返回的数据
    /// </summary>
    /// <param name="hdt"></param>
    /// 网络请求的类型
    /// <param name="data"></param>
    /// string
    public void HandleHttpData(EHttpDataType hdt, string data)
    {
        // Each case parses the raw text into the root type matching the tag and treats status 1 as
        // success; most failure branches log msg through LogHttpMsg and show it inside the
        // ServerMessage tip. The tag, not the URL, decides the handling: three tags share one
        // endpoint.
        switch (hdt)
        {
            case EHttpDataType.Authon:
                // Reads the authorization reply; its message is logged whatever the status.
                Root root = JsonUtility.FromJson<Root>(data);
                LogHttpMsg(root.msg, EHttpDataType.Authon);
                if (root.status == 1)
                {
                    // The token is stored first so that OnRefreshDataReadyEvent subscribers
                    // already see it.
                    CommData.Auth_token = root.data.auth_token;

                    // Outside Debug this reply raises nothing; in that mode the Version case
                    // raises the event instead, after checking that a token and user id already
                    // exist.
                    if (OnRefreshDataReadyEvent != null && GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Debug)
                        OnRefreshDataReadyEvent();
                }
                else
                {
                    // On a failed authorization only the tip is shown; no retry and no quit
                    // follow.
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              root.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.Version:
                // The Version reply carries the server's timestamp and is the first reply in the
                // startup chain started by GetTimeStamp.
                RootVersion rv = JsonUtility.FromJson<RootVersion>(data);
                LogHttpMsg(rv.msg, EHttpDataType.Version);

                if (rv.status == 1)
                {
                    // Stores server time minus local time from Tools.ConvertDateTimeInt; every
                    // signed request then sends TimeDiffere plus the local time. For example,
                    // server 1000 and local 990 give 10, and a request made at local 1005 sends
                    // 1015.
                    CommData.TimeDiffere = rv.data.timestamp - Tools.ConvertDateTimeInt();

                    if (GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Debug)
                    {
                        // In Debug the chain continues with the authorization request using
                        // GlobalDefine's local credentials; OnRefreshDataReadyEvent is then raised
                        // by the Authon case.
                        GetAuthon();
                    }
                    else
                    {
                        // Outside Debug no authorization request is sent here, so the token and
                        // user id must already be in CommData; if either is missing the app quits
                        // instead of raising the event.
                        if (CommData.Auth_token != string.Empty && CommData.UserID != -1)
                        {
                            if (OnRefreshDataReadyEvent != null)
                                OnRefreshDataReadyEvent();
                        }
                        else
                        {
                            Debug.Log("CommData.Auth_token为空或者CommData.UserID为-1");

                            Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(
                                Candy.MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
                        }
                    }
                }
                else
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rv.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.UserInfo:
                // The UserInfo tag is the one sent by GetUserInfo; it stores the player data,
                // raises the player event and counts toward the four startup replies.
                RootUserInfo rui = JsonUtility.FromJson<RootUserInfo>(data);
                if (rui.status == 1)
                {
                    Debug.Log(rui.data.uid);
                    // Replaces the whole user info object with the one from the reply before any
                    // subscriber runs.
                    CommData.UserInfo = rui.data;

                    if (OnRefreshPlayerInfoEvent != null)
                        OnRefreshPlayerInfoEvent();

                    // One of the four counted replies; the check below only passes once UserInfo,
                    // InitTmxInfo, BuildShop and UnlockConfig have each succeeded, in whatever
                    // order they arrive.
                    _messageGetSuccess = _messageGetSuccess + 1;

                    // Because the test is 4 or more, every later successful UserInfo reply, such
                    // as those sent after buying, selling or unlocking, hides the waiting panel
                    // and raises OnRefreshInitDataEvent again.
                    if (_messageGetSuccess >= 4)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                        {
                            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                            {
                                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                            }
                        }

                        if (OnRefreshInitDataEvent != null)
                            OnRefreshInitDataEvent();
                    }
                }
                else
                {
                    LogHttpMsg(rui.msg, EHttpDataType.UserInfo);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rui.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.RefreshUserInfo:
                // The RefreshUserInfo tag uses the same endpoint and root type as UserInfo but
                // only stores the data: no event is raised and _messageGetSuccess is left
                // unchanged.
                RootUserInfo ruir = JsonUtility.FromJson<RootUserInfo>(data);
                if (ruir.status == 1)
                {
                    Debug.Log(ruir.data.uid);
                    CommData.UserInfo = ruir.data;
                }
                else
                {
                    LogHttpMsg(ruir.msg, EHttpDataType.RefreshUserInfo);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              ruir.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.InitTmxInfo:
                // Reads the list of map cells the player already owns, keyed by tmx_position.
                RootInitTmxInfo rinfo = JsonUtility.FromJson<RootInitTmxInfo>(data);

                // The two CommData collections and the two ReadTemplate clear calls run before the
                // status check, so they also run when the reply reports failure.
                CommData.InitTmxInfo.Clear();
                CommData.UnlockedTmxMapId.Clear();

                ReadTemplate.getInstance().ClearAllTmxInfo();
                ReadTemplate.getInstance().ClearMagicTreesTmxInfo();

                if (rinfo.status == 1)
                {
                    Debug.Log(rinfo.data.map.Count, Color.green);

                    for (int i = 0; i < rinfo.data.map.Count; i++)
                    {
                        // Keys the entry by tmx_position; the same position is then looked up in
                        // the two ReadTemplate tables below.
                        CommData.InitTmxInfo.Add(rinfo.data.map[i].tmx_position, rinfo.data.map[i]);

                        // A position found in MagicTreesTmxInfoDic contributes its LockMapId to
                        // CommData.UnlockedTmxMapId and is removed from that table, so later
                        // lookups during this pass no longer find it there.
                        if (ReadTemplate.getInstance().MagicTreesTmxInfoDic.ContainsKey(rinfo.data.map[i].tmx_position))
                        {
                            CommData.UnlockedTmxMapId.Add(
                                ReadTemplate.getInstance()
                                            .MagicTreesTmxInfoDic[rinfo.data.map[i].tmx_position].LockMapId);
                            ReadTemplate.getInstance().MagicTreesTmxInfoDic.Remove(rinfo.data.map[i].tmx_position);
                        }

                        // A position known to AllTmxInfoDic gets TmxUnLock set on the TmxInfo read
                        // back from the table; positions missing from it are stored in
                        // CommData.InitTmxInfo only.
                        if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(rinfo.data.map[i].tmx_position))
                        {
                            TmxInfo ti;
                            ReadTemplate.getInstance().AllTmxInfoDic.TryGetValue(rinfo.data.map[i].tmx_position, out ti);
                            ti.TmxUnLock = true;
                        }
                    }

                    Debug.Log(CommData.InitTmxInfo.Count, Color.green);

                    // Raised once per successful reply, after the whole map list has been
                    // processed.
                    if (OnRefreshBuildingsEvent != null)
                        OnRefreshBuildingsEvent();

                    // Second of the four counted startup replies.
                    _messageGetSuccess = _messageGetSuccess + 1;

                    if (_messageGetSuccess >= 4)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                        {
                            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                            {
                                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                            }
                        }

                        if (OnRefreshInitDataEvent != null)
                            OnRefreshInitDataEvent();
                    }
                }
                else
                {
                    LogHttpMsg(rinfo.msg, EHttpDataType.InitTmxInfo);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rinfo.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.BuyBuilding:
                // A purchase reply; PutBagBuild below handles its reply the same way with the same
                // root type.
                RootBuyComplete rbc = JsonUtility.FromJson<RootBuyComplete>(data);
                if (rbc.status == 1)
                {
                    // Stored before the event so subscribers read the new purchase data from
                    // CommData.BuyCompleteInfo.
                    CommData.BuyCompleteInfo = rbc.data;

                    if (OnRefreshBuyCompleteEvent != null)
                        OnRefreshBuyCompleteEvent();

                    // Reloads player data with the counted UserInfo tag, which after startup also
                    // raises OnRefreshInitDataEvent again.
                    GetUserInfo();
                }
                else
                {
                    //清理
                    if (Candy.MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding != null)
                    {
                        // On a failed purchase the building spawned for placement is removed by
                        // its Index and the reference cleared, so the next placement starts
                        // without it; _GeziTmx is hidden with it. If nothing is being placed, only
                        // the message is shown.
                        Candy.MonoSingleton<BuildingObjectManager>.Instance.Remove(
                            Candy.MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding.Index);
                        Candy.MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding = null;
                        Candy.MonoSingleton<BuildingObjectManager>.Instance._GeziTmx.SetActive(false);
                    }

                    LogHttpMsg(rbc.msg, EHttpDataType.BuyBuilding);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rbc.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.BuildShop:
                // The shop reply has a normal list (data), an activity list and an end time.
                RootShop rss = JsonUtility.FromJson<RootShop>(data);
                if (rss.status == 1)
                {
                    // Both lists are rebuilt from scratch on every successful reply;
                    // CommData.BuildTimes is not cleared here and keeps entries from earlier
                    // replies.
                    CommData.ShopItems.Clear();
                    CommData.ShopActivityItems.Clear();

                    foreach (var sube in rss.data)
                    {
                        EBuildings e = EBuildings.none;
                        // The mark text is matched against EBuildings names; entries whose mark
                        // yields EBuildings.none are logged and left out of the shop.
                        Enum.TryParse(sube.mark, out e);
                        if (e == EBuildings.none)
                        {
                            Debug.Log("正常商店无建筑：" + sube.mark + " " + sube.name);
                            continue;
                        }

                        //把建造时间存下来，后续当作每个建筑的建造时间查表使用
                        if (!CommData.BuildTimes.ContainsKey((EBuildings) Enum.Parse(typeof(EBuildings), sube.mark)))
                        {
                            CommData.BuildTimes.Add((EBuildings) Enum.Parse(typeof(EBuildings), sube.mark), sube);
                        }

                        CommData.ShopItems.Add(sube);
                    }

                    // Activity items are filtered by the same mark rule but do not feed
                    // CommData.BuildTimes.
                    foreach (var sube in rss.activity)
                    {
                        EBuildings e = EBuildings.none;
                        Enum.TryParse(sube.mark, out e);
                        if (e == EBuildings.none)
                        {
                            Debug.Log("活动商店无建筑：" + sube.mark + " " + sube.name);
                            continue;
                        }

                        CommData.ShopActivityItems.Add(sube);
                    }

                    // The shop counts as having an activity only when the activity list exists and
                    // has at least one item; the end time is copied either way.
                    CommData.ShopIsActivity = rss.activity != null && rss.activity.Count > 0;
                    CommData.ShopActivityEndTime = rss.end_time;

                    //必须得先拿到数据刷新后才能刷新商店、增加了UIShop
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        //刷新首页
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMainInfo != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMainInfo.OnRefreshShop();
                        }

                        //刷新商店
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIShop != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIShop.OnRefreshShop();
                        }
                    }

                    // Third of the four counted startup replies.
                    _messageGetSuccess = _messageGetSuccess + 1;

                    // GetBuildShop opened the waiting panel, so the panel stays visible during
                    // startup until all four counted replies have succeeded, and after that each
                    // shop reply closes it.
                    if (_messageGetSuccess >= 4)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                        {
                            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                            {
                                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                            }
                        }

                        if (OnRefreshInitDataEvent != null)
                            OnRefreshInitDataEvent();
                    }
                }
                else
                {
                    //启动数据已到齐时，关闭商店请求打开的等待界面
                    if (_messageGetSuccess >= 4)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                        {
                            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                            {
                                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                            }
                        }
                    }

                    LogHttpMsg(rss.msg, EHttpDataType.BuildShop);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rss.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.SaleBuild:
                RootSaleBuild rsb = JsonUtility.FromJson<RootSaleBuild>(data);
                if (rsb.status == 1)
                {
                    // Raised before GetUserInfo is sent, so subscribers run with the player data
                    // from before the sale.
                    if (OnRefreshSaleBuildingCompleteEvent != null)
                        OnRefreshSaleBuildingCompleteEvent();

                    Debug.Log("卖钱成功", Color.blue);
                    GetUserInfo();
                    // If the guidance step is between S11_EditingBuild and S13_BuildFinish
                    // inclusive, selling sends the guidance back to S9_Shopping both on screen
                    // and, through NewStep, on the server. Every part of the condition must hold,
                    // including a non-null CommData.UserNewStepInfo.
                    if (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.S11_EditingBuild &&
                        CommData.UserNewStepInfo.new_step_2 <= (int)ENoviceGuidanceStep.S13_BuildFinish &&
                        Candy.MonoSingleton<UISystemMain>.Instance != null &&
                        Candy.MonoSingleton<UISystemMain>.Instance.UINoviceGuidance != null &&
                        HttpMessage.Instance != null)
                    {
                        Debug.Log("卖钱成功， 返回到第9步！！！", Color.red, true);
                        Candy.MonoSingleton<UISystemMain>.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.S9_Shopping);
                        HttpMessage.Instance.NewStep(ENoviceGuidanceStep.S9_Shopping);
                    }
                }
                else
                {
                    // The failure event fires before the message is logged and shown.
                    if (OnRefreshSaleBuildingFailEvent != null)
                        OnRefreshSaleBuildingFailEvent();

                    LogHttpMsg(rsb.msg, EHttpDataType.SaleBuild);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rsb.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.CompleteBuild:
                RootCompleteBuild rob = JsonUtility.FromJson<RootCompleteBuild>(data);
                if (rob.status == 1)
                {
                    // The event receives the parsed payload directly; nothing is stored in
                    // CommData for this reply.
                    if (OnRefreshCompleteBuildEvent != null)
                        OnRefreshCompleteBuildEvent(rob.data);

                    // Uses the uncounted RefreshUserInfo tag, so completing a building updates
                    // player data without raising the player event or OnRefreshInitDataEvent.
                    RefreshUserInfo();
                }
                else
                {
                    // A failed completion shows a tip here and, after logging, shows the same tip
                    // again below.
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rob.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }

                    LogHttpMsg(rob.msg, EHttpDataType.CompleteBuild);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rob.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.UpgradeBuild:
                RootUpgradeBuild rupb = JsonUtility.FromJson<RootUpgradeBuild>(data);
                if (rupb.status == 1)
                {
                    // Stored first, and the same object is passed to the event together with its
                    // build_index.
                    CommData.CurrentUpgradeBuildInfo = rupb.data;
                    if (OnRefreshUpgradeCompleteEvent != null)
                        OnRefreshUpgradeCompleteEvent(rupb.data.build_index, CommData.CurrentUpgradeBuildInfo);

                    // As with CompleteBuild, player data is reloaded through the uncounted
                    // RefreshUserInfo tag.
                    RefreshUserInfo();
                }
                else
                {
                    LogHttpMsg(rupb.msg, EHttpDataType.UpgradeBuild);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rupb.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.MoveBuild:
                // The move reply only has its message logged; the status is not checked and no
                // event is raised, so a rejected move gives the player no tip.
                RootMoveBuild rmb = JsonUtility.FromJson<RootMoveBuild>(data);
                LogHttpMsg(rmb.msg, EHttpDataType.MoveBuild);
                break;
            case EHttpDataType.BuildingDetails:
                // The waiting panel is closed before parsing, whatever the status turns out to be.
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                    }
                }

                // BuildingDetails, BuildingUpgrade and SaleBuildingDetails all post to
                // GlobalDefine.URL_BUILD_DETAIL and parse RootBuildDetail; the tag alone decides
                // which of the three events fires.
                RootBuildDetail rbd = JsonUtility.FromJson<RootBuildDetail>(data);
                if (rbd.status == 1)
                {
                    // Overwrites the single CommData.CurrentBuildDetail slot that the two
                    // following cases also write, so the latest reply of any of the three wins.
                    CommData.CurrentBuildDetail = rbd.data;
                    if (OnRefreshBuildingDetailsCompleteEvent != null)
                        OnRefreshBuildingDetailsCompleteEvent();
                }
                else
                {
                    LogHttpMsg(rbd.msg, EHttpDataType.BuildingDetails);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rbd.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.SaleBuildingDetails:
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                    }
                }

                // Same parsing and storage as BuildingDetails; only the raised event differs.
                RootBuildDetail sale_rbd = JsonUtility.FromJson<RootBuildDetail>(data);
                if (sale_rbd.status == 1)
                {
                    CommData.CurrentBuildDetail = sale_rbd.data;
                    if (OnRefreshSaleBuildingDetailsCompleteEvent != null)
                        OnRefreshSaleBuildingDetailsCompleteEvent();
                }
                else
                {
                    LogHttpMsg(sale_rbd.msg, EHttpDataType.SaleBuildingDetails);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              sale_rbd.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.BuildingUpgrade:
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                    }
                }

                // Same parsing and storage as BuildingDetails; only the raised event differs.
                RootBuildDetail upgrade_rbd = JsonUtility.FromJson<RootBuildDetail>(data);
                if (upgrade_rbd.status == 1)
                {
                    CommData.CurrentBuildDetail = upgrade_rbd.data;
                    if (OnRefreshBuildingUpgradeCompleteEvent != null)
                        OnRefreshBuildingUpgradeCompleteEvent();
                }
                else
                {
                    LogHttpMsg(upgrade_rbd.msg, EHttpDataType.BuildingUpgrade);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              upgrade_rbd.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.ReceiveProduce:
                // Closes the waiting panel first, regardless of the reply's status.
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                    }
                }

                RootReceiveProduce rrp = JsonUtility.FromJson<RootReceiveProduce>(data);
                Debug.Log("收到消息" + rrp.status);
                if (rrp.status == 1)
                {
                    // Stored before the buildings are told, and each BuildingBaseCampObject among
                    // BuildingObjectManager.Buildings receives the same produce_remain_time from
                    // this one reply.
                    CommData.CurrentReceiveProduceInfo = rrp.data;

                    foreach (var building in Candy.MonoSingleton<BuildingObjectManager>.Instance.Buildings)
                    {
                        if (building.Value is BuildingBaseCampObject)
                        {
                            (building.Value as BuildingBaseCampObject).OnRefreshReceiveProduce(rrp.data.produce_remain_time);
                        }
                    }
                }
                else
                {
                    // On failure every BuildingBaseCampObject has its produce UI shown again,
                    // before the server message is displayed.
                    foreach (var building in Candy.MonoSingleton<BuildingObjectManager>.Instance.Buildings)
                    {
                        if (building.Value is BuildingBaseCampObject)
                        {
                            (building.Value as BuildingBaseCampObject).ShowProduceUI(true);
                        }
                    }

                    LogHttpMsg(rrp.msg, EHttpDataType.ReceiveProduce);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rrp.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.UnlockConfig:
                // Reads the land-unlock table that is keyed by unlock_land_num.
                RootUnlockConfig run = JsonUtility.FromJson<RootUnlockConfig>(data);
                // Cleared before the status check, so a failed reply leaves the table empty until
                // the next successful one.
                CommData.UnLockConfig.Clear();
                if (run.status == 1)
                {
                    for (int i = 0; i < run.data.Count; i++)
                    {
                        // Each row is added under its unlock_land_num key.
                        CommData.UnLockConfig.Add(run.data[i].unlock_land_num, run.data[i]);
                    }

                    // Fourth of the four counted startup replies.
                    _messageGetSuccess = _messageGetSuccess + 1;

                    if (_messageGetSuccess >= 4)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                        {
                            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                            {
                                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                            }
                        }

                        if (OnRefreshInitDataEvent != null)
                            OnRefreshInitDataEvent();
                    }
                }
                else
                {
                    LogHttpMsg(run.msg, EHttpDataType.UnlockConfig);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              run.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.UnlockMap:
                RootUnlockMap rum = JsonUtility.FromJson<RootUnlockMap>(data);
                if (rum.status == 1)
                {
                    // A successful unlock only triggers a reload of player data through the
                    // counted UserInfo tag; the reply's own data is not used.
                    GetUserInfo();
                }
                else
                {
                    LogHttpMsg(rum.msg, EHttpDataType.UnlockMap);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rum.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.NewStep:
                RootNewStep rns = JsonUtility.FromJson<RootNewStep>(data);
                // Only failures are acted on; a successful guidance step gives no event and
                // changes no local state.
                if (rns.status != 1)
                {
                    LogHttpMsg(rns.msg, EHttpDataType.NewStep);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rns.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.NewStepInfo:
                RootNewStepInfo rnsi = JsonUtility.FromJson<RootNewStepInfo>(data);
                if (rnsi.status == 1)
                {
                    // Stored before the event so guidance subscribers read the new position from
                    // CommData.UserNewStepInfo.
                    CommData.UserNewStepInfo = rnsi.data;

                    if (OnRefreshNoviceGuidanceEvent != null)
                        OnRefreshNoviceGuidanceEvent();
                }
                else
                {
                    LogHttpMsg(rnsi.msg, EHttpDataType.NewStepInfo);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rnsi.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.MyBag:
                // Closes the panel opened by GetMyBagData before parsing, whatever the status.
                if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                {
                    if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
                    {
                        Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(false);
                    }
                }

                RootMyBagInfo rmbi = JsonUtility.FromJson<RootMyBagInfo>(data);
                if (rmbi.status == 1)
                {
                    // Cleared only on success and then refilled in reply order, so a failed reply
                    // keeps the previous bag contents.
                    CommData.BagDatas.Clear();
                    for (int i = 0; i < rmbi.data.Count; i++)
                    {
                        CommData.BagDatas.Add(rmbi.data[i]);
                    }

                    if (OnRefreshBagEvent != null)
                        OnRefreshBagEvent();
                }
                else
                {
                    LogHttpMsg(rmbi.msg, EHttpDataType.MyBag);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rmbi.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
            case EHttpDataType.PutBagBuild:
                // Placing a bag item reuses RootBuyComplete, CommData.BuyCompleteInfo and
                // OnRefreshBuyCompleteEvent from the purchase case.
                RootBuyComplete rpbb = JsonUtility.FromJson<RootBuyComplete>(data);
                if (rpbb.status == 1)
                {
                    CommData.BuyCompleteInfo = rpbb.data;

                    if (OnRefreshBuyCompleteEvent != null)
                        OnRefreshBuyCompleteEvent();

                    // Reloads player data through the counted UserInfo tag, as after a purchase.
                    GetUserInfo();
                }
                else
                {
                    //清理
                    if (Candy.MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding != null)
                    {
                        // On failure the building spawned for placing the bag item is removed and
                        // _GeziTmx hidden, the same cleanup as a failed purchase.
                        Candy.MonoSingleton<BuildingObjectManager>.Instance.Remove(
                            Candy.MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding.Index);
                        Candy.MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding = null;
                        Candy.MonoSingleton<BuildingObjectManager>.Instance._GeziTmx.SetActive(false);
                    }

                    LogHttpMsg(rpbb.msg, EHttpDataType.PutBagBuild);
                    if (Candy.MonoSingleton<UISystemMain>.Instance != null)
                    {
                        if (Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                        {
                            Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,
                                                                                          string.Format(
                                                                                              ETipsContentExtensions
                                                                                                  .GetContent(ETipsContent
                                                                                                                   .ServerMessage),
                                                                                              rpbb.msg),
                                                                                          ETipsType.Normal, 2);
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// 输出返回的msg
    /// </summary>
    /// <param name="msg"></param>接受到的msg
    /// <param name="httpDataType"></param>http数据类型
    public void LogHttpMsg(string msg, EHttpDataType httpDataType)
    {
        // Regex.Unescape turns escape sequences in msg into the characters they stand for; only a
        // message that is still non-empty after that is logged, with the request type in front.
        if (Regex.Unescape(msg) != "")
        {
            Debug.Log(httpDataType + "---" + Regex.Unescape(msg), Color.red);
        }
    }

    #region 非请求数据方法

    /// <summary>
    /// 发送时间戳处理请求
    /// </summary>
    public void GetTimeStamp()
    {
        // Starts the startup chain: the Version reply sets the clock difference and, in Debug
        // mode, triggers GetAuthon.
        Hashtable ht = new Hashtable();
        ht.Add("app", "ios");
        // Sent as GET with the single app parameter placed in the URL and no sign, since no
        // server-adjusted timestamp exists yet.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Get(HttpGetUrl(GlobalDefine.URL_VERSION, ht),
                                                                          EHttpDataType.Version));
    }

    /// <summary>
    /// 拼接http请求路径
    /// </summary>
    /// <param name="oldUrl"></param>服务器站点路径
    /// 请求路径使用get类型时会变化
    /// <param name="ht"></param>哈希表(http请求表单数据记录)
    /// <returns></returns>字符串
    public string HttpGetUrl(string oldUrl, Hashtable ht)
    {
        // Joins the base URL and the query text from Tools.HttpGetParameter with a question mark,
        // which is appended even when the table is empty.
        return oldUrl + "?" + Tools.HttpGetParameter(ht);
    }

    #endregion

    #region 请求数据方法

    //Http请求数据
    /// <summary>
    /// 发送授权请求
    /// </summary>
    public void GetAuthon()
    {
        // Set to -1 before GetDebugAuthon fills it, so the Version check outside Debug mode never
        // finds a stale id from an earlier run of this method.
        CommData.UserID = -1;
        string mobile = string.Empty;
        string password = string.Empty;

        //直接读本地默认数据，不从服务器读取
        GlobalDefine.GetDebugAuthon(out CommData.UserID, out mobile, out password);

        Hashtable ht = new Hashtable();
        ht.Add("mobile", mobile);
        ht.Add("password", password);
        // Timestamp is TimeDiffere plus local time, an estimate of the server clock; for it to be
        // right the Version reply must already have been handled.
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        // Tools.GetSign is called while the table holds only the fields above, so the sign covers
        // them but not itself; it has to be the last entry added, and any field added after it
        // would not be covered.
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_USER_TOKEN,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.Authon));
    }

    //用户数据
    public void GetUserInfo()
    {
        Hashtable ht = new Hashtable();
        // Each request below sends the current CommData.UserID, so they depend on it having been
        // set by authorization or by other code before they are called.
        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // Tagged UserInfo, so the reply raises OnRefreshPlayerInfoEvent and counts toward the
        // startup replies.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_USER_INFO,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.UserInfo));
    }

    //用户数据
    public void RefreshUserInfo()
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // Same endpoint and fields as GetUserInfo; the RefreshUserInfo tag makes the reply only
        // update CommData.UserInfo.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_USER_INFO,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.RefreshUserInfo));
    }

    public void GetInitTmxInfo()
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // The reply rebuilds the owned map cells and is one of the four counted startup replies.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_INIT_TMX_INFO,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.InitTmxInfo));
    }

    //购买建筑
    public void BuyBuilding(int buildId, Vector3Int pos)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("build_id", buildId);
        // The position is sent as "x,y" and z is dropped; for example (3, 5, 0) is sent as "3,5".
        ht.Add("position", pos.x + "," + pos.y);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // On failure the reply handler removes BuildingObjectManager.CurrentSpawnBuilding, so it
        // should be set to the building being placed before this call.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_BUY_BUILDING,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.BuyBuilding));
    }

    //商店列表
    public void GetBuildShop()
    {
        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
        {
            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
            {
                // Shows the waiting panel; during startup it is closed only when all four counted
                // replies have succeeded.
                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(true);
            }
        }

        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_BUILD_SHOP,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.BuildShop));
    }

    //出售建筑
    public void SaleBuild(int userBuildId)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // On success the reply raises the sale event, reloads user info and may send the guidance
        // back to S9_Shopping.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_SALE_BUILD,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.SaleBuild));
    }

    //完成建造
    public void CompleteBuild(int userBuildId)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // The reply's payload goes directly to OnRefreshCompleteBuildEvent.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_COMPLETE_BUILD,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.CompleteBuild));
    }

    //升級完成
    public void UpgradeBuild(int userBuildId, int build_index)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        // build_index is sent to the server and read back from the reply for
        // OnRefreshUpgradeCompleteEvent.
        ht.Add("build_index", build_index);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_UPGRADE_BUILD,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.UpgradeBuild));
    }

    //移动建筑
    public void MoveBuild(int userBuildId, Vector3Int pos)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        // Same "x,y" position format as BuyBuilding; the reply is only logged.
        ht.Add("position", pos.x + "," + pos.y);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_MOVE_BUILD,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.MoveBuild));
    }

    //建筑详情
    public void BuildingDetails(int userBuildId)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // Same endpoint as BuildingUpgrade and SaleBuildingDetails; only the tag passed to Post
        // differs, and that tag decides which event fires.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_BUILD_DETAIL,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.BuildingDetails));
    }

    /// <summary>
    /// 打金建筑升级详情
    /// </summary>
    /// <param name="userBuildId"></param>
    public void BuildingUpgrade(int userBuildId)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // Posts to URL_BUILD_DETAIL like BuildingDetails; the BuildingUpgrade tag makes the reply
        // raise OnRefreshBuildingUpgradeCompleteEvent.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_BUILD_DETAIL,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.BuildingUpgrade));
    }

    //卖建筑详情
    public void SaleBuildingDetails(int userBuildId)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("user_build_id", userBuildId);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // Posts to URL_BUILD_DETAIL; the SaleBuildingDetails tag makes the reply raise
        // OnRefreshSaleBuildingDetailsCompleteEvent.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_BUILD_DETAIL,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.SaleBuildingDetails));
    }

    /// <summary>
    /// 获取可领取产出
    /// </summary>
    public void ReceiveProduce()
    {
        Debug.Log("发送数据");
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // The reply refreshes or re-shows the produce UI on every BuildingBaseCampObject.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_RECEIVE_PRODUCE,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.ReceiveProduce));
    }

    /// <summary>
    /// Requests the land-unlock table, one of the four counted startup replies; the handler empties
    /// CommData.UnLockConfig before checking the reply's status.
    /// </summary>
    public void UnlockConfig()
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_UNLOCK_CONFIG,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.UnlockConfig));
    }

    /// <summary>
    /// Sends the positions text as given, unchanged, along with the lock id; a successful reply
    /// triggers GetUserInfo.
    /// </summary>
    public void UnlockMap(string position, int lockid)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("positions", position);
        ht.Add("unlock_map_id", lockid);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_UNLOCK_MAP,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.UnlockMap));
    }

    /// <summary>
    /// Stores the guidance step on the server as its integer enum value with a fixed type of 2; the
    /// reply is only inspected for errors.
    /// </summary>
    public void NewStep(ENoviceGuidanceStep step)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        // The enum's underlying number is sent, so reordering or renumbering ENoviceGuidanceStep
        // changes what the server receives.
        ht.Add("step", (int) step);
        ht.Add("type", 2);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_NEW_STEP,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.NewStep));
    }

    /// <summary>
    /// 获取用户当前新人引导位置
    /// </summary>
    public void GetNewStepInfo()
    {
        Hashtable ht = new Hashtable();

        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // The reply replaces CommData.UserNewStepInfo and raises OnRefreshNoviceGuidanceEvent.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_NEW_INFO,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.NewStepInfo));
    }

    public void GetMyBagData()
    {
        if (Candy.MonoSingleton<UISystemMain>.Instance != null)
        {
            if (Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting != null)
            {
                // Opened here and closed by the MyBag case as soon as any reply arrives.
                Candy.MonoSingleton<UISystemMain>.Instance.UINetWaiting.Show(true);
            }
        }

        Hashtable ht = new Hashtable();

        ht.Add("uid", CommData.UserID);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_MY_BAG,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.MyBag));
    }

    /// <summary>
    /// Places a bag item at a map cell: obj_type and obj_id are sent as given and the position goes
    /// in the extra field as "x,y".
    /// </summary>
    public void PutBagBuilding(int obj_type, int obj_id, Vector3Int pos)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", CommData.UserID);
        ht.Add("obj_type", obj_type);
        ht.Add("obj_id", obj_id);
        ht.Add("extra", pos.x + "," + pos.y);
        ht.Add("timestamp", (CommData.TimeDiffere + Tools.ConvertDateTimeInt()).ToString());
        ht.Add("sign", Tools.GetSign(ht));
        // The reply is handled like a purchase, including removal of the spawned building on
        // failure.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Post(GlobalDefine.URL_PUT_BAG_BUILD,
                                                                           Tools.HttpPostForm(ht),
                                                                           EHttpDataType.PutBagBuild));
    }

    #endregion
}
