/*
 * Callback signatures for the banner view, interstitial, native and rewarded video ad bridges.
 * Each kind has a public callback with no arguments and a public error callback that takes a
 * message. Each also has internal variants that take an int uniqueId first.
 */
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBAdViewBridgeCallback ();

    public delegate void FBAdViewBridgeErrorCallback (string error);

	internal delegate void FBAdViewBridgeErrorExternalCallback (int uniqueId, string error);

	internal delegate void FBAdViewBridgeExternalCallback (int uniqueId);

	public delegate void FBInterstitialAdBridgeCallback ();

	public delegate void FBInterstitialAdBridgeErrorCallback (string error);

	internal delegate void FBInterstitialAdBridgeErrorExternalCallback (int uniqueId, string error);

	internal delegate void FBInterstitialAdBridgeExternalCallback (int uniqueId);

	public delegate void FBNativeAdBridgeCallback ();

	public delegate void FBNativeAdBridgeErrorCallback (string error);

	internal delegate void FBNativeAdBridgeErrorExternalCallback (int uniqueId, string error);

	internal delegate void FBNativeAdBridgeExternalCallback (int uniqueId);

	/// <summary>
	/// The only callback here that reports a bool result instead of an id or a message.
	/// </summary>
	public delegate void FBNativeAdHandlerValidationCallback (bool success);

	public delegate void FBRewardedVideoAdBridgeCallback ();

	public delegate void FBRewardedVideoAdBridgeErrorCallback (string error);

	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback (int uniqueId, string error);

	internal delegate void FBRewardedVideoAdBridgeExternalCallback (int uniqueId);

}
