/*
 * Handles settings-screen buttons: music and sound buttons flip their stored flag and then refresh
 * the global audio players, and the return button loads the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingUIController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	
    public void onMusicConfigClick()
    {

        GameConfig.setMusicStatus(!GameConfig.isMusciValid);
        GlobalAudio.instance.updatePlayerStatus();
    }

    public void onSoundConfigClick()
    {
        GameConfig.setSoundStatus(!GameConfig.isSoundValid);
        GlobalAudio.instance.updatePlayerStatus();
    }


    public void returnToMain()
    {
        SceneManager.LoadScene("Main");
    }
}
