/*
 * Reads the "StateSound" preference, where only 1 counts as off, so an unset value leaves sound
 * on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public const int SOUND_OFF = 1;
	public const int SOUND_ON = 2;

    private static bool soundEnabled;
	/// <summary>
	/// Affects only the UIPlaySound components that exist when it is called.
	/// </summary>
	public static void SoundConfig(){
        soundEnabled = PlayerPrefs.GetInt("StateSound") != SOUND_OFF;
        UIPlaySound[] sound = GameObject.FindObjectsOfType<UIPlaySound>();
		foreach (UIPlaySound v in sound) {
            if(!soundEnabled)
            {
                v.volume = 0.0f;
            }else
            {
                v.volume = 1.0f;
            }
		}
	}

	public static void PlaySound(AudioClip clip){
		// The preference is read again on every call, and clips play at the world origin.
		soundEnabled = PlayerPrefs.GetInt ("StateSound") != SOUND_OFF;
		if(!soundEnabled)
		{
			return;
		}
		if (clip != null){
			AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		}
	}
}
