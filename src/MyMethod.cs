/*
 * Destroys every active object carrying the given tag; the destruction completes at frame end.
 */
using UnityEngine;

namespace MyLib
{
	public static class MyMethod
	{
		public static void setDestroyTag (string strTag)
		{
			foreach (GameObject go in GameObject.FindGameObjectsWithTag (strTag)) {
				Object.Destroy (go);
			}
		}
	}
}
