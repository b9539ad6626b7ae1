/// <summary>
/// 巨量引擎(巨量广告)归因
/// </summary>
public class BDTrackAdapterIOS
{
   
}
