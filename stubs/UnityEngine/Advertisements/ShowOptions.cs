// Stand-in for Unity Ads' UnityEngine.Advertisements.ShowOptions (callback for the end of an ad).
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }
}
