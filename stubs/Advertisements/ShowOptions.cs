// Stand-in for Unity Ads (ad service): the options of one ad showing; the result comes back through resultCallback.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
