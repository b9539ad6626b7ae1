/*
 * Holds the role list and builds an ID index for lookup. Init must run before GetRoleById, which
 * reads the dictionary it fills.
 */
using System.Collections.Generic;
using UnityEngine;


namespace RENRINEX
{
	[System.Serializable]
	public class RoleData
	{
		public List<RoleInfo> roleData;

		public Dictionary<string, RoleInfo> m_RoleDataDic { get; private set; }

		public void Init()
        {
			if (roleData == null) { roleData = new List<RoleInfo>(); }
			if (m_RoleDataDic == null) { m_RoleDataDic = new Dictionary<string, RoleInfo>(); }
			for (int i = 0; i < roleData.Count; i++)
            {
				var info = roleData[i];
				// The indexer overwrites, so a duplicate ID keeps the later entry.
				this.m_RoleDataDic[info.ID] = info;
			}
		}

		public RoleInfo GetRoleById(string id)
        {
			RoleInfo info;
			// An unknown ID returns null; a null id throws from TryGetValue.
			this.m_RoleDataDic.TryGetValue(id, out info);
			return info;
		}
	}

	[System.Serializable]
	public class RoleInfo
	{
		public string ID;
		public string NameID;
	}
}
