/*
 * Adds nothing to its base class; the corridor uses inherited behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class M6Corridor : CorridorBase
	{
	}
}
