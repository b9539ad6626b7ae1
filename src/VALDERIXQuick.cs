/*
 * Connects the QuickSDK channel service to the game and to the native layer through one persistent
 * listener object. Create builds this object once and registers it. After that, a successful SDK
 * init starts login. A successful login sends the user's name, id and token as JSON to
 * NativeControl, registers a default role, and enters the game with that role. Payment callbacks
 * pass a result code and the game's order id to the same native channel. The Escape key leads
 * through the channel's exit dialog to exitGame.
 */
using UnityEngine;
using quicksdk;
using EVVANOR;
using Martian;
using LitJson;
using MartianTools;

public class VALDERIXQuick : QuickSDKListener
{

    public static VALDERIXQuick Instance;

    /// <summary>
    /// Built by onCreatRole and read by onEnterGame; it stays null until onCreatRole has run.
    /// </summary>
    GameRoleInfo m_GameRoleInfo;

    public static void Create()
    {
        // The guard turns repeat calls into no-ops, so only one listener GameObject exists, and
        // DontDestroyOnLoad keeps it and its callbacks alive across scene loads.
        if (Instance == null)
        {
            GameObject go = new GameObject("VALDERIXQuickMgr");
            Instance = go.AddComponent<VALDERIXQuick>();
            DontDestroyOnLoad(go);
            Instance.Init();
        }
    }

    void Init()
    {
        // This registration routes every QuickSDK callback below to these overrides.
        QuickSDK.getInstance().setListener(this);
        NativeControl.GetInstance();
    }

    void Update()
    {

        // Only channels that provide their own exit dialog get exit() here; the confirmation
        // arrives in onExitSuccess, which then quits.
        if (Input.GetKeyDown(KeyCode.Escape) && QuickSDK.getInstance().isChannelHasExitDialog()) { QuickSDK.getInstance().exit(); }
    }

    public void login()
    {
        QuickSDK.getInstance().login();
    }

    public void logout()
    {
        QuickSDK.getInstance().logout();
    }

    public void onCreatRole(string userName, string userId)
    {
        GameRoleInfo roleInfo = new GameRoleInfo();
        // Every field except id, name and creation time is a fixed default, so each login
        // registers the same level-1 role on server 1.
        roleInfo.gameRoleBalance = "0";
        roleInfo.gameRoleID = userId;
        roleInfo.gameRoleLevel = "1";
        roleInfo.gameRoleName = userName;
        roleInfo.partyName = "norvario";
        roleInfo.serverID = "1";
        roleInfo.serverName = "火星服务器";
        roleInfo.vipLevel = "1";
        roleInfo.roleCreateTime = MartianTools.Tools.getNowTimeStamp();
        roleInfo.gameRoleGender = "男";
        roleInfo.gameRolePower = "1";
        roleInfo.partyId = "1";
        roleInfo.professionId = "1";
        roleInfo.profession = "norvario主角";
        roleInfo.partyRoleId = "1";
        roleInfo.partyRoleName = "norvario游戏";
        roleInfo.friendlist = "无";
        QuickSDK.getInstance().createRole(roleInfo);
        // The role is stored here for onEnterGame and also on the adapter.
        m_GameRoleInfo = roleInfo;
        VALDERIXQuickAdapter.Adapter.m_GameRoleInfo = roleInfo;
    }

    public void onEnterGame()
    {
        QuickSDK.getInstance().enterGame(m_GameRoleInfo);
    }

    void logMessage(string title, string message)
    {
        Debug.Log("VALDERIXQuick=== : " + title + ", message: " + message);
    }

    public override void onInitSuccess()
    {
        logMessage("onInitSuccess", "");
        login();
    }

    public override void onInitFailed(ErrorMsg errMsg)
    {
        logMessage("onInitFailed", "msg: " + errMsg.errMsg);
        // The alert's callback is empty, so nothing follows an init failure.
        EVVANOR.Tools.ShowNativeAlert("提示", "VALDERIXQuick initFailed", "确定", "", () => { }, null);
    }

    public override void onLoginSuccess(UserInfo userInfo)
    {
        logMessage("onLoginSuccess", "uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);
        string userName = userInfo.userName;
        string userId = userInfo.uid;
        string token = userInfo.token;
        JsonData jd = new JsonData();
        jd["userName"] = userName;
        jd["userId"] = userId;
        jd["token"] = token;
        string result = jd.ToJson();
        // The message body looks like {"userName":"a","userId":"7","token":"t"} and is sent before
        // the role exists; onCreatRole must run before onEnterGame so the role is set.
        NativeControl.GetInstance().sendMessage(20, result, null);
        onCreatRole(userName, userId);
        onEnterGame();
    }

    public override void onLoginFailed(ErrorMsg errMsg)
    {
        logMessage("onLoginFailed", "msg: " + errMsg.errMsg);
        // The alert's callback calls login again, so the player can retry after every failure.
        EVVANOR.Tools.ShowNativeAlert("提示", "登录失败", "重试", "", () => { login(); }, null);
    }

    public override void onLogoutSuccess()
    {
        logMessage("onLogoutSuccess", "");
    }

    public override void onSwitchAccountSuccess(UserInfo userInfo)
    {
        logMessage("onLoginSuccess", "uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);
    }

    public override void onPaySuccess(PayResult payResult)
    {
        logMessage("onPaySuccess", "orderId: " + payResult.orderId + ", cpOrderId: " + payResult.cpOrderId + " ,extraParam" + payResult.extraParam);
        JsonData jd = new JsonData();
        // Success reports resultCode 10, while cancel and failure below both report 11 with the
        // same message number.
        jd["resultCode"] = 10;
        jd["cpOrderId"] = payResult.cpOrderId;
        NativeControl.GetInstance().sendMessage(23, jd.ToJson(),null);
    }

    public override void onPayCancel(PayResult payResult)
    {
        logMessage("onPayCancel", "orderId: " + payResult.orderId + ", cpOrderId: " + payResult.cpOrderId + " ,extraParam" + payResult.extraParam);
        JsonData jd = new JsonData();
        jd["resultCode"] = 11;
        jd["cpOrderId"] = payResult.cpOrderId;
        NativeControl.GetInstance().sendMessage(23, jd.ToJson(), null);
    }

    public override void onPayFailed(PayResult payResult)
    {
        logMessage("onPayFailed", "orderId: " + payResult.orderId + ", cpOrderId: " + payResult.cpOrderId + " ,extraParam" + payResult.extraParam);

        JsonData jd = new JsonData();
        jd["resultCode"] = 11;
        jd["cpOrderId"] = payResult.cpOrderId;
        NativeControl.GetInstance().sendMessage(23, jd.ToJson(), null);
    }


    public override void onExitSuccess()
    {
        logMessage("onExitSuccess", "");
        // exitGame runs only after the channel confirms an exit started in Update.
        QuickSDK.getInstance().exitGame();
    }

    public override void onSucceed(string infos)
    {
        logMessage("onSucceed", infos);
    }

    public override void onFailed(string message)
    {
        logMessage("onFailed", "msg: " + message);
    }

}
