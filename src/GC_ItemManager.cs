using UnityEngine;

public static class GC_ItemManager
{
	// Shows the zoom view of an item or person; its sprite is tagged "ItemZm" for destroyZmItem.
	public static void setZmItem (string strName)
	{
		GC_GameManager.goZmItemBg.SetActive (true);
		GameObject goZm = (GameObject)Object.Instantiate (Resources.Load ("ZmItem"));
		goZm.GetComponent<UISprite> ().spriteName = strName;
	}
}
