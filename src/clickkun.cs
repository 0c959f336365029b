/*
 * Makes the attached UISprite blink: every half second blinkEye toggles its visibility, then calls
 * ClickkunStart to schedule the next toggle.
 */
using UnityEngine;

public class Clickkun : MonoBehaviour
{

	private UISprite uisObj;
	
	public Clickkun ()
	{
	}
	
	void Awake()
	{
		this.uisObj = base.gameObject.GetComponent<UISprite>();	
	}
	void Start ()
	{
		this.ClickkunStart ();
	}
	
	public void ClickkunStart ()
	{
		if (this.uisObj != null) {
		}	
		base.Invoke ("blinkEye", 0.5f);
	}

	public void blinkEye ()
	{
		this.uisObj.enabled = !this.uisObj.enabled;
		this.ClickkunStart ();
	}
	


}
