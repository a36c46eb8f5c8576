/*
 * Three ad size choices, and an internal settings bridge that takes a device id and a URL prefix.
 */
using UnityEngine;

namespace AudienceNetwork {
	public enum AdSize {
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250,
	}

	internal interface IAdSettingsBridge {
		void addTestDevice (string deviceID);
		void setUrlPrefix (string urlPrefix);
	}

}
