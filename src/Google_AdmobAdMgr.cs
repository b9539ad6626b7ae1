/*
 * An AdBase subclass whose bodies are empty: Create registers nothing and GetAdMobAppId returns an
 * empty string, so with no m_IAd every ad query returns false.
 */
using System.Collections.Generic;


/// <summary>
/// 通过谷歌后台发起 二类、三类国家的 AD 投放
/// </summary>
public class Google_AdmobAdMgr : AdBase
{
    static Google_AdmobAdMgr Instance;

    bool m_init = false;

    public static void Create(EVVANOR.ADTYPE adType, ref Dictionary<EVVANOR.ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
        
    }
    public static string GetAdMobAppId()
    {
        return "";
    }
    public override void Update()
    {

    }

}
