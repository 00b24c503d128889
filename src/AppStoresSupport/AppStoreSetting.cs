/*
 * Serializable settings: a test-mode flag and app ID and key strings.
 */
using UnityEngine;
using System;

namespace AppStoresSupport
{
[System.Serializable]
	public class AppStoreSetting{
		public bool IsTestMode;
		public string AppID = string.Empty;
		public string AppKey = string.Empty;
	}

}
