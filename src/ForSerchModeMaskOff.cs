/*
 * Turns off the collider of the object named Mask and sets its sprite depth to 64.
 */
using UnityEngine;

public class ForSerchModeMaskOff : MonoBehaviour
{
	public void setMaskOff()
	{
		GameObject.Find("Mask").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("Mask").GetComponent<UISprite>().depth = 64;
	}
}
