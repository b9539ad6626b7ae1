/*
 * Adds nothing to its base class; the bedroom uses inherited behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class M6BedRoom : BedRoomBase
    { 
	
	}
}
