/*
 * Caches named children of the trial screen's root in static fields when the component wakes, so
 * that stage code such as StgBase reaches the gauges, the mask, the buttons and the talk window
 * through GC_GameManager without searching again. Awake has to run before any of these fields is
 * read.
 */
using UnityEngine;

// The trial screen's manager: finds the screen's objects once for every stage to use.
public class GC_GameManager : MonoBehaviour
{
	public static bool bSaibanPart;
	public static GameObject goAdPanel;
	public static GameObject goMask;
	public static GameObject goPowerGauge;
	public static GameObject goPowerGaugeHide;
	public static GameObject goThinkButton;
	public static GameObject goThinkTitleText;
	public static GameObject goBatuButton;
	public static GameObject goZmItemBg;
	public static GameObject goZmFileLabelDetail;
	public static GameObject goSepiaMask;
	public static GameObject goSepiaMask2;
	public static GameObject goSerchMode;
	public static GC_TalkObj C_TalkObj;

	void Awake ()
	{
		goAdPanel = findObj ("AdPanel");
		goMask = findObj ("Mask");
		goPowerGauge = findObj ("PowerGauge");
		goPowerGaugeHide = findObj ("PowerGaugeHide");
		goThinkButton = findObj ("ThinkButton");
		goThinkTitleText = findObj ("ThinkTitleText");
		goBatuButton = findObj ("BatuButton");
		goZmItemBg = findObj ("ZmItemBg");
		goZmFileLabelDetail = findObj ("ZmFileLabelDetail");
		goSepiaMask = findObj ("SepiaMask");
		goSepiaMask2 = findObj ("SepiaMask2");
		goSerchMode = findObj ("SerchMode");

		C_TalkObj = new GC_TalkObj ();
		C_TalkObj.goParrent = findObj ("TalkWindow");
		// The talk window must be a direct child named TalkWindow, holding a direct child TalkText
		// with a UILabel; if either is missing, this line fails with a null reference.
		C_TalkObj.uilTalk = C_TalkObj.goParrent.transform.FindChild ("TalkText").GetComponent<UILabel> ();
	}

	// Inactive ones too, which GameObject.Find would miss.
	GameObject findObj (string strName)
	{
		return transform.FindChild (strName).gameObject;
	}
}
