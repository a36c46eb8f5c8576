/*
 * Gender choices backed by int, numbered 0 to 2 starting from Unknown.
 */
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender: int
    {
        Unknown,
        Male,
        Female
    }
}
