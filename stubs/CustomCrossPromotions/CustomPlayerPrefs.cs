// Stand-in for the cross-promotion plug-in: it reads the promotion data the plug-in keeps in PlayerPrefs.
using UnityEngine;

namespace CustomCrossPromotions
{
	public static class CustomPlayerPrefs
	{
		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}
	}
}
