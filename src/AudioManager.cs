using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	Dictionary<string, AudioSource> dicSource = new Dictionary<string, AudioSource> ();
	Dictionary<string, enumSoundType> dicType = new Dictionary<string, enumSoundType> ();

	void Awake ()
	{
		instance = this;
	}

	// Registers a sound from Resources/Sound under its name.
	public void _SetData (string strName, enumSoundType type, bool bPlay, float fVolume, bool bLoop)
	{
		AudioSource source = gameObject.AddComponent<AudioSource> ();
		source.clip = (AudioClip)Resources.Load ("Sound/" + strName);
		source.volume = fVolume;
		source.loop = bLoop;
		dicSource [strName] = source;
		dicType [strName] = type;

		if (bPlay) {
			_Play (strName);
		}
	}

	// A BGM replaces the BGM that is playing; sound effects play over it.
	public void _Play (string strName)
	{
		if (dicType [strName] == enumSoundType.BGM) {
			foreach (KeyValuePair<string, enumSoundType> kv in dicType) {
				if (kv.Value == enumSoundType.BGM) {
					dicSource [kv.Key].Stop ();
				}
			}
		}
		dicSource [strName].Play ();
	}
}
