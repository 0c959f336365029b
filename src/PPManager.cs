using UnityEngine;

// Saves under the keys the stages name: "Talk"+n, "Start", "ClearStgNum", "ChallengeStgNum";
// the rest under "Bg", "Item"+n, "Chara"+n, "Power" and "UseItem"+n.
public class PPManager : MonoBehaviour
{
	public static PPManager instance;

	void Awake ()
	{
		instance = this;
	}

	public int iClearStgNum {
		get { return PlayerPrefs.GetInt ("ClearStgNum"); }
	}

	public void setPP (string strKey, int iValue)
	{
		PlayerPrefs.SetInt (strKey, iValue);
	}

	public void setPPTalk (int iTalkNum)
	{
		PlayerPrefs.SetInt ("Talk" + iTalkNum, iTalkNum);
	}

	public int getPPTalk (string strKey)
	{
		return PlayerPrefs.GetInt (strKey);
	}

	public void setPPBg (int iBg)
	{
		PlayerPrefs.SetInt ("Bg", iBg);
	}

	public int getPPBg ()
	{
		return PlayerPrefs.GetInt ("Bg");
	}

	public void setPPHaveItem (string strNum, int iNum)
	{
		PlayerPrefs.SetInt ("Item" + strNum, iNum);
	}

	public bool getPPHaveItem (int iNum)
	{
		return PlayerPrefs.HasKey ("Item" + iNum);
	}

	public void setPPHaveChara (string strNum, int iNum)
	{
		PlayerPrefs.SetInt ("Chara" + strNum, iNum);
	}

	public bool getPPHaveChara (int iNum)
	{
		return PlayerPrefs.HasKey ("Chara" + iNum);
	}

	public void setPPPower (float fPower)
	{
		PlayerPrefs.SetFloat ("Power", fPower);
	}

	// A full gauge until a save point has stored one.
	public float getPPPower ()
	{
		return PlayerPrefs.GetFloat ("Power", 1f);
	}

	public void setPPUseItem (int iNum)
	{
		PlayerPrefs.SetInt ("UseItem" + iNum, 1);
	}

	public bool getPPUseItem (string strKey)
	{
		return PlayerPrefs.GetInt (strKey) == 1;
	}

	// A new trial drops the last run's stage saves and keeps the stage progress.
	public void resetStgSave ()
	{
		int iClear = iClearStgNum;
		int iChallenge = PlayerPrefs.GetInt ("ChallengeStgNum");
		PlayerPrefs.DeleteAll ();
		setPP ("ClearStgNum", iClear);
		setPP ("ChallengeStgNum", iChallenge);
	}
}
