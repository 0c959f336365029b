/*
 * Plays the attached sprite animation from its first frame on start, then replays it after random
 * delays, indefinitely.
 */
using System;
using UnityEngine;

public class EyeBlink : MonoBehaviour
{
	private void Awake()
	{
		this.uisaObj = base.gameObject.GetComponent<UISpriteAnimation>();
		this.uisObj = base.gameObject.GetComponent<UISprite>();
	}

	private void Start()
	{
		this.blinkEye();
	}

	public void blinkEye()
	{
		this.uisaObj.enabled = true;
		this.uisaObj.ResetToBeginning();
		this.uisaObj.Play();
		// Reschedules this method by name, with a float delay of one to five seconds.
		base.Invoke("blinkEye", UnityEngine.Random.Range(1f, 5f));
	}

	private UISpriteAnimation uisaObj;

	private UISprite uisObj;
}
