/*
 * Base class for bag item pop-ups that own a set of operations. Init initialises each operation.
 * Close then decides whether the item leaves the bag: when ChargeDelete finds every operation's
 * m_Value equal to 1, the item is deleted from Window_Bag and its pop is destroyed through
 * MissionManager. Otherwise Window_Bag only closes the pop.
 */
using RENRINEX;
using EVVANOR;
using UnityEngine;

namespace RENRINEX
{
    public class BagPopBase : PopBase
    {
        public string m_BagItemName { get; set; }   //得到Itemname
        public OperationBase[] m_Operations;        //操作数组
        protected bool m_IsDelete;                  //是不是移除背包    


        public override void Init()
        {
            base.Init();
            for (int i = 0; i < m_Operations.Length; i++)
            {
                m_Operations[i].Init();
            }
        }

        public override void Close()     //关闭背包弹框
        {
            base.Close();
            // ChargeDelete runs before the check, so an override can set m_IsDelete in time for
            // it.
            ChargeDelete();
            if (!string.IsNullOrEmpty(m_BagItemName))   //为空不存储
            {
                if (m_IsDelete)
                {
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                    MissionManager.Instance.DestroyBagPop(m_BagItemName);
                }
                else
                {
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
                }
            }
        }

        public virtual void ChargeDelete()    //重载删除背包条件
        {
            // With no operations, the item is never marked for removal.
            if (m_Operations == null || m_Operations.Length == 0)
            {
                return;
            }
            //只要有一个过程等于零，就不从背包移除
            for (int i = 0; i < m_Operations.Length; i++)
            {
                // Values {1,1,0} return early and keep the item; {1,1,1} reach the end and mark it
                // for deletion.
                if (m_Operations[i].m_Value != 1)
                {
                    return;
                }
            }
            m_IsDelete = true; //不等于零，进行移除
        }
    }
}
