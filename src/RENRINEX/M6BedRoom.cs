using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

namespace RENRINEX
{
	/// <summary>
	/// All behaviour comes from BedRoomBase.
	/// </summary>
	public class M6BedRoom : BedRoomBase
    { 
	
	}
}
