using System;
using UnityEngine;

public class Destory_Fade : MonoBehaviour
{
	public void setDestory_Fade(GameObject t)
	{
		UnityEngine.Object.Destroy(t);
		t = null;
		// Destroy completes at frame end, so t's assets may not be freed yet.
		Resources.UnloadUnusedAssets();
	}
}
