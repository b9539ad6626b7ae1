// Stand-in for the CameraFilterPack camera effects (not on this machine): plain holders of the fields the game sets.
using UnityEngine;

public class CameraFilterPack_TV_Old_Movie_2 : MonoBehaviour { }

public class CameraFilterPack_FX_Drunk : MonoBehaviour { public float Fade; }

public class CameraFilterPack_TV_Distorted : MonoBehaviour { public float Distortion; }

public class CameraFilterPack_TV_VHS_Rewind : MonoBehaviour { public float Cryptage; }
