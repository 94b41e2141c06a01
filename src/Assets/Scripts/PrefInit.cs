/*
 * On Start, writes a default for each missing player preference: analytics and speech bubbles on,
 * BGM volume 1.0, and language Korean when the system language is Korean, otherwise English. It
 * starts Android Google Analytics tracking when the analytics flag is 1 and applies the stored BGM
 * volume to SoundManager.
 */
using UnityEngine;

public class PrefInit : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
        //initialize analytics
        if (!PlayerPrefs.HasKey("TurnOnAnalystics"))
        {
            PlayerPrefs.SetInt("TurnOnAnalystics", 1);
        }

        if (PlayerPrefs.GetInt("TurnOnAnalystics", 1) == 1)
        {
            AndroidGoogleAnalytics.instance.StartTracking();
        }
        
        //initialize speech bubble
        if (!PlayerPrefs.HasKey("TurnOnSpeechBubble"))
        {
            PlayerPrefs.SetInt("TurnOnSpeechBubble", 1);
        }

        //initialize BGM sound
        if (!PlayerPrefs.HasKey("BGMVolume"))
        {
            PlayerPrefs.SetFloat("BGMVolume", 1.0f);
        }

        SoundManager.SetVolumeMusic(PlayerPrefs.GetFloat("BGMVolume"));

        //initialize language
        if (!PlayerPrefs.HasKey("Language"))
        {
            if (Application.systemLanguage == SystemLanguage.Korean )
            {
                PlayerPrefs.SetString("Language", "Korean");
            }
            else
            {
                PlayerPrefs.SetString("Language", "English");
            }
        }
	}
}
