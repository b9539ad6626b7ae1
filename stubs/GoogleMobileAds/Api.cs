// Stand-in for the Google Mobile Ads plug-in's API types that the game's copy of its loader contract names (plug-in not on this machine).
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
