/*
 * Drives the main menu. Start matches the global audio volume and the sound icon to
 * MainGameInfo.soundFlag. Buttons play a click and open the level select scene, a store page or
 * the privacy page. Escape toggles between the menu panel and an exit confirmation panel.
 * menuState records which panel is showing, and the button handlers keep it in step as well as
 * Escape.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GlobalInfo;

public class MainMenuBehaviour : MonoBehaviour
{
    public Sprite sound_on, sound_off;
    public Button soundImg;

    public AudioSource butAudioSource;
    public AudioClip   butSound;
    public GameObject  menuPanel, exitPanel, loading;

    private int menuState;     // null or 0 => menu, 1 => exit panel

    // Use this for initialization
    void Start()
    {
        // soundFlag is a static field, so a mute chosen earlier in the session is applied again
        // whenever the menu scene reloads.
        if (MainGameInfo.soundFlag )
        {
            AudioListener.volume = 1.0f;
            soundImg.GetComponent<Image>().sprite = sound_on;
        }
        else
        {
            AudioListener.volume = 0.0f;
            soundImg.GetComponent<Image>().sprite = sound_off;
        }
        ConsoliAds.Instance.ShowAd(0);
        ConsoliAds.Instance.showAdmobBanner();
		menuState = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape with the menu showing opens the exit panel, and a second Escape closes it
            // again rather than quitting.
            if (menuState == 0)
            {
                print("Go to Exit Panel");
                menuState = 1;
                OnExitButtonPressed();
            }
            else if (menuState == 1)
            {
                print("Go to main menu");
                menuState = 0;
                OnNoExitButtonPressed();
            }
        }
    }

    public void OnPlayButtonPressed()
    {
        butAudioSource.PlayOneShot(butSound);
        StartCoroutine(GoToLevelSelect());
    }
    IEnumerator GoToLevelSelect()
    {
        // Loading is put off until the end of the current frame rather than happening inside the
        // button callback.
        yield return new WaitForEndOfFrame();
        Application.LoadLevel(2);
    }

    public void OnMoreButtonPressed()
    {
        butAudioSource.PlayOneShot(butSound);

        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    public void OnRateButtonPressed()
    {
        butAudioSource.PlayOneShot(butSound);

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.western.cop.wild.police");
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://www.samplestudio.example/privacy-policy.php");
    }

    public void OnSoundButtonPressed()
    {
        // AudioListener.volume is global, so muting here silences every source, including the
        // click played just after. Turning sound back on plays the click at full volume.
        MainGameInfo.soundFlag = !(MainGameInfo.soundFlag);

        if (MainGameInfo.soundFlag )
        {
            AudioListener.volume = 1.0f;
            soundImg.GetComponent<Image>().sprite = sound_on;
        }
        else
        {
            AudioListener.volume = 0.0f;
            soundImg.GetComponent<Image>().sprite = sound_off;
        }

        butAudioSource.PlayOneShot(butSound);
    }

    public void OnExitButtonPressed()
    {
        menuState = 1;

        butAudioSource.PlayOneShot(butSound);
        menuPanel.SetActive(false);
        exitPanel.SetActive(true);
    }
    public void OnYesExitButtonPressed()
    {
        butAudioSource.PlayOneShot(butSound);

        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
    public void OnNoExitButtonPressed()
    {
        menuState = 0;

        butAudioSource.PlayOneShot(butSound);
        exitPanel.SetActive(false);
        menuPanel.SetActive(true);
    }
}
