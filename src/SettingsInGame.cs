/*
 * Start finds the settings panel and play button under "Menu" and loads the saved volume into the
 * listener, scrollbar and label. changeVolume applies, saves and displays each new value, and
 * after every toggle only one of the two panels is visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingsInGame : MonoBehaviour {
	private Text uiTextValue;
	private Scrollbar uiSound;
	private Transform settings;
	private Transform playMenu;

	void Start () {

		playMenu = GameObject.Find ("Menu").transform.Find ("menuPlay")
			.Find ("playBanner")
			.Find ("playButton");
		settings = GameObject.Find ("Menu").transform.Find ("menuPlay")
			.Find ("playBanner")
			.Find ("settings");

		uiSound = settings.Find ("sounds").GetComponent<Scrollbar>();
		uiTextValue = settings.Find ("valueSound").GetComponent<Text>();

		// A first run, with no saved "volume", starts at full volume.
		AudioListener.volume = PlayerPrefs.GetFloat ("volume", 1);
		float volume = PlayerPrefs.GetFloat ("volume", 1);
		uiSound.value = volume;
		// A volume of 0.5 reads "sound : 50%"; the cast truncates, so 0.999 shows 99%.
		uiTextValue.text = "sound : " + (int)(volume * 100) + "%";
	}
	public void changeVolume(float v){
		AudioListener.volume = v;
		PlayerPrefs.SetFloat("volume",v);
		uiTextValue.text = "sound : " + (int)(v * 100) + "%";
	}
	public void exitApp(){
		Application.Quit ();
	}
	public void activeUnactiveSettings(){
		// Only the settings panel's own state decides which way to switch.
		if(settings.gameObject.activeSelf){
			settings.gameObject.SetActive (false);
			playMenu.gameObject.SetActive (true);
		}else{
			settings.gameObject.SetActive (true);
			playMenu.gameObject.SetActive (false);
		}
	}
}
