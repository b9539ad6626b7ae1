// Stand-in for the phone's Java side (activity, AppUtils, pay SDKs; not on this machine): the answers to the game's calls.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace StandIns
{
    /// <summary>
    /// Ads are ready, shown and closed; a pay is never paid; a gift code is refused unless listed in
    /// Android/giftcodes.txt; the signature never matches; the privacy dialog is agreed; any other
    /// query gives its type's empty value. Replies come on a later frame, as from the phone.
    /// </summary>
    internal static class JavaPhone
    {
        static AndroidJavaObject s_Activity;
        static int s_OrderCount;

        public static object Answer(string className, string method, object[] args, Type type)
        {
            Debug.Log("[Android] " + className + "." + method + "(" + string.Join(", ", args) + ")");
            object result = Reply(className, method, args);
            if (result == null && type.IsValueType && type != typeof(void)) result = Activator.CreateInstance(type);
            return result;
        }

        static object Reply(string className, string method, object[] args)
        {
            switch (method)
            {
                case "currentActivity": return s_Activity ?? (s_Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"));
                case "getPackageName": case "packageName": return Application.identifier;
                case "appVer": return Application.version;
                case "getSingInfo": return "stand-in:no-signature";
                case "getVideoFlag": case "getIntersFlag": return true;
                case "getCpOrderID": return "CP" + DateTime.Now.ToString("yyyyMMddHHmmss") + (++s_OrderCount);
                case "ShowPrivacyDialog": Later("EVVANOR", "PrivacyCall", "1"); return null;
                case "recieveMessageFromUnity": Message((int)args[0], (string)args[1]); return null;
                case "Pay" when className == "com.norvario.paysdk.NorvarioIAP":
                    JObject pay = JObject.Parse((string)args[0]);
                    Later("NorvarioIAP", "OnPaySuc", new JObject { ["payResult"] = 1, ["productId"] = pay["productId"], ["orderID"] = "" }.ToString(Formatting.None));
                    return null;
            }
            return null;
        }

        /// <summary>NativeControl's numbered requests (Martian.EventType); replies are {"type":n,"content":"..."}.</summary>
        static void Message(int type, string param)
        {
            switch (type)
            {
                case 2: // rewarded video
                case 3: // interstitial
                    SdkRunner.Later(() => { Debug.Log("[Android] ad " + type + " ready and shown"); Reply(type, "Success"); });
                    break;
                case 21: // pay: never paid
                    JObject goods = JObject.Parse(param);
                    Reply(type, new JObject { ["payResult"] = 1, ["goodsId"] = goods["goodsId"], ["orderId"] = goods["cpOrderID"] }.ToString(Formatting.None));
                    break;
                case 24: // gift code
                    int golds = GiftGolds(param);
                    Reply(type, (golds > 0 ? new JObject { ["propNumber"] = golds, ["msg"] = "success", ["propType"] = "golds" }
                        : new JObject { ["propNumber"] = -100, ["msg"] = "fail" }).ToString(Formatting.None));
                    break;
            }
        }

        static void Reply(int type, string content)
        {
            Later("NativeCtrl", "recieveMessageFromAndroid", new JObject { ["type"] = type, ["content"] = content }.ToString(Formatting.None));
        }

        static void Later(string objectName, string methodName, string value)
        {
            SdkRunner.Later(() =>
            {
                Debug.Log("[Android] -> " + objectName + "." + methodName + "(" + value + ")");
                GameObject target = GameObject.Find(objectName);
                if (target != null) target.SendMessage(methodName, value);
            });
        }

        /// <summary>The golds a listed code gives; 0 when the code is not in giftcodes.txt.</summary>
        static int GiftGolds(string code)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Android", "giftcodes.txt");
            if (string.IsNullOrEmpty(code) || !File.Exists(file)) return 0;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#") || !parts[0].Equals(code, StringComparison.OrdinalIgnoreCase)) continue;
                return parts.Length > 1 && int.TryParse(parts[1], out int n) ? n : 100;
            }
            return 0;
        }
    }
}
