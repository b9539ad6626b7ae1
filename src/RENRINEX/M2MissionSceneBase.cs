/*
 * Mission scene whose m_Value is a string kept in saved data under m_OperationName, reading "0"
 * when nothing has been saved yet.
 */
using UnityEngine;

namespace RENRINEX {
    public class M2MissionSceneBase : MissionSceneBase
    {
        public string m_OperationName;
        public string m_Value
        {
            get {
                return DataMgr.GetString(m_OperationName, "0");
            }
            set {
                // Writes straight to saved data, so each later read sees the latest write.
                DataMgr.SaveString(m_OperationName, value.ToString());
            }
        }

        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;
        public string[] m_OpenChatID;

        public override void Init()
        {
            base.Init();
            var num = m_Value == "1";
            
        }
    }
}
