/*
 * Empty class: its constructor does nothing and it holds no state.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class Native_Ctrl
{
    public Native_Ctrl()
    {
    }
}
