/*
 * Builds store links. The rating link and the more-games link default to fixed store pages. When
 * EVVANOR.Tools.IsGooglePlayOrIOS() is true, both switch to Google Play pages. Opening either link
 * hands the URL to Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class AppConst : MonoBehaviour
    {
        public static string LikeUrl
        {
            get
            {
                string LikeUrl = "https://www.taptap.com/app/78029";
                if(EVVANOR.Tools.IsGooglePlayOrIOS())
                {
                    // On those builds the rating link points at this app's own listing, built by
                    // appending the package name read through AndroidJavaClassMgr.
                    string pageName = AndroidJavaClassMgr.Instance.GetPackageName();
                    LikeUrl = "https://play.google.com/store/apps/details?id="+ pageName;
                }
                return LikeUrl;
            }
        }

        public static string MoreGameUrl
        {
            get
            {
                string AddMoreGame = "https://www.taptap.com/developer/31902";
                if (EVVANOR.Tools.IsGooglePlayOrIOS())
                {
                    AddMoreGame = "https://play.google.com/store/apps/developer?id=Example%20Studio";
                }
                return AddMoreGame;
            }
        }
        public static void OpenLike()
        {
            Application.OpenURL(LikeUrl);
        }

        public static void OpenMoreGame()
        {
            Debug.Log(MoreGameUrl);
            Application.OpenURL(MoreGameUrl);
        }
    }
}
