// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): only the event arguments src names.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
