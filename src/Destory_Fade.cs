using System;
using UnityEngine;

public class Destory_Fade : MonoBehaviour
{
	public void setDestory_Fade(GameObject goTarget)
	{
		UnityEngine.Object.Destroy(goTarget);
		goTarget = null;
		// Destroy completes at frame end, so goTarget's assets may not be freed yet.
		Resources.UnloadUnusedAssets();
	}
}
