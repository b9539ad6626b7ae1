using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

namespace RENRINEX
{
	/// <summary>
	/// All behaviour comes from CorridorBase.
	/// </summary>
	public class M6Corridor : CorridorBase
	{
	}
}
