// Stand-in for the QuickSDK channel SDK (namespace quicksdk; not on this machine): login as a guest, pay never paid, exit agreed.
using StandIns;
using UnityEngine;

namespace quicksdk
{
    /// <summary>Answers each call through the listener on a later frame, as the channel SDK does.</summary>
    public class QuickSDK
    {
        static QuickSDK s_Instance;
        QuickSDKListener m_Listener;

        public static QuickSDK getInstance() { return s_Instance ?? (s_Instance = new QuickSDK()); }

        /// <summary>The channel's init runs at start-up and reports to the listener once it is set.</summary>
        public void setListener(QuickSDKListener listener)
        {
            m_Listener = listener;
            Later("setListener", l => l.onInitSuccess());
        }

        /// <summary>
        /// Always succeeds as one fixed guest user and token, whereas the channel SDK logs the
        /// player in to a real channel account.
        /// </summary>
        public void login() { Later("login", l => l.onLoginSuccess(new UserInfo { uid = "guest", userName = "guest", token = "guest-token", errMsg = "" })); }
        public void logout() { Later("logout", l => l.onLogoutSuccess()); }
        /// <summary>
        /// Only logged here; the channel SDK reports the role to the channel.
        /// </summary>
        public void createRole(GameRoleInfo roleInfo) { Debug.Log("[QuickSDK] createRole " + roleInfo.gameRoleName); }
        public void enterGame(GameRoleInfo roleInfo) { Debug.Log("[QuickSDK] enterGame " + roleInfo?.gameRoleName); }

        public void pay(OrderInfo orderInfo, GameRoleInfo roleInfo)
        {
            // The failure carries an empty orderId and echoes only the game's own order id and
            // extras back.
            PayResult result = new PayResult { orderId = "", cpOrderId = orderInfo.cpOrderID, extraParam = orderInfo.extrasParams };
            Later("pay " + orderInfo.goodsID, l => l.onPayFailed(result));
        }

        /// <summary>
        /// Fixed true here, whereas the channel SDK answers according to the channel.
        /// </summary>
        public bool isChannelHasExitDialog() { return true; }
        public void exit() { Later("exit", l => l.onExitSuccess()); }
        public void exitGame() { Debug.Log("[QuickSDK] exitGame"); Application.Quit(); }

        void Later(string call, System.Action<QuickSDKListener> callback)
        {
            Debug.Log("[QuickSDK] " + call);
            QuickSDKListener listener = m_Listener;
            SdkRunner.Later(() => { if (listener != null) callback(listener); });
        }
    }

    /// <summary>The game's listener; its overrides receive the SDK's callbacks.</summary>
    public abstract class QuickSDKListener : MonoBehaviour
    {
        public abstract void onInitSuccess();
        public abstract void onInitFailed(ErrorMsg errMsg);
        public abstract void onLoginSuccess(UserInfo userInfo);
        public abstract void onLoginFailed(ErrorMsg errMsg);
        public abstract void onLogoutSuccess();
        public abstract void onSwitchAccountSuccess(UserInfo userInfo);
        public abstract void onPaySuccess(PayResult payResult);
        public abstract void onPayCancel(PayResult payResult);
        public abstract void onPayFailed(PayResult payResult);
        public abstract void onExitSuccess();
        public abstract void onSucceed(string infos);
        public abstract void onFailed(string message);
    }

    public class ErrorMsg { public string errMsg; }

    public class UserInfo { public string uid, userName, token, errMsg; }

    public class PayResult { public string orderId, cpOrderId, extraParam; }

    public class OrderInfo
    {
        public string goodsID, goodsName, goodsDesc, quantifier, extrasParams, cpOrderID, callbackUrl;
        public double price, amount;
        public int count;
    }

    public class GameRoleInfo
    {
        public string serverName, serverID, gameRoleName, gameRoleID, gameRoleBalance, vipLevel, gameRoleLevel, partyName,
            roleCreateTime, gameRoleGender, gameRolePower, partyId, professionId, profession, partyRoleId, partyRoleName, friendlist;
    }
}
