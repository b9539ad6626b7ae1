/*
 * Ad manager that registers itself only on the VALDERIXQuick platform. Init creates the
 * VALDERIXQuick SDK object and the shared adapter, which becomes this manager's ad interface.
 */
using Martian;
using EVVANOR;
using quicksdk;
using System.Collections.Generic;
using UnityEngine;

public class VALDERIXQuickAdMgr : AdBase
{
    private GameRoleInfo m_GameRoleInfo;

    public static new void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        if (Platform.IsVALDERIXQuick)
        {
            CreateObj<VALDERIXQuickAdMgr>(adType, ref dic);
        }
    }

    public override void Init()
    {
        var _handle = NativeControl.GetInstance();

        VALDERIXQuick.Create();
        m_IAd = VALDERIXQuickAdapter.Create();
    }
}
