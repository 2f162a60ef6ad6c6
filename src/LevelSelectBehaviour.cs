/*
 * Shows the mission select screen. Missions above the saved unlock count get lock images. Each
 * mission button stores its zero-based index in MainGameInfo.currentMission and loads scene 3.
 * Escape or the back button returns to scene 1 after a short delay. The unlock count is read once
 * in Start, and every button check uses that value.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;

public class LevelSelectBehaviour : MonoBehaviour
{
    public GameObject[] lock_Img;
    private int     currentMaxLevelNo;

    public AudioSource butSound;
    public AudioClip   butClip;
	// Use this for initialization
	void Start () 
    {
	    // A missing key reads as 0, which leaves only the first mission open.
	    currentMaxLevelNo = PlayerPrefs.GetInt("MaxLevels");

        // Locks run from the next mission up to the last one. With MaxLevels 2, images 3 to 5 are
        // shown.
        for (int i = currentMaxLevelNo+1; i < lock_Img.Length; i++)
        {
            lock_Img[i].SetActive(true);
        }
        ConsoliAds.Instance.ShowAd(1);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnReturnToMain();
        }
	}

    public void OnMission_1()
    {
        butSound.Play();

        print("Mission_1");
        MainGameInfo.currentMission = 0;
        Application.LoadLevel(3);
    }
    public void OnMission_2()
    {
        butSound.Play();

        // Mission 2 needs an unlock count of at least 1. The click sound above plays even when the
        // mission stays locked.
        if (currentMaxLevelNo < 1) return;
        print("Mission_2");
        MainGameInfo.currentMission = 1;
        Application.LoadLevel(3);
    }
    public void OnMission_3()
    {
        butSound.Play();

        if (currentMaxLevelNo < 2) return;
        print("Mission_3");
        MainGameInfo.currentMission = 2;
        Application.LoadLevel(3);
    }
    public void OnMission_4()
    {
        butSound.Play();

        if (currentMaxLevelNo < 3) return;
        print("Mission_4");
        MainGameInfo.currentMission = 3;
        Application.LoadLevel(3);
    }
    public void OnMission_5()
    {
        butSound.Play();

        if (currentMaxLevelNo < 4) return;
        print("Mission_5");
        MainGameInfo.currentMission = 4;
        Application.LoadLevel(3);
    }
    public void OnMission_6()
    {
        butSound.Play();

        if (currentMaxLevelNo < 5) return;
        print("Mission_6");
        MainGameInfo.currentMission = 5;
        Application.LoadLevel(3);
    }

    public void OnReturnToMain()
    {
        butSound.PlayOneShot(butClip);

        StartCoroutine(ReturnToMain());
    }
    IEnumerator ReturnToMain()
    {
        // The half-second wait lets the click clip be heard before the scene changes.
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(1);
    }


}
