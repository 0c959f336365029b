using UnityEngine;

public class AppManager : MonoBehaviour
{
	public static AppManager instance;

	// The stage being played, set by the title's stage choice.
	public int iChallengeStgNum;

	void Awake ()
	{
		instance = this;
	}
}
