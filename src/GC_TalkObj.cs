using UnityEngine;

// The talk window: goParrent is the window, uilTalk the line shown in it.
public class GC_TalkObj
{
	public GameObject goParrent;
	public UILabel uilTalk;
}
