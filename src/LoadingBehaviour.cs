/*
 * Runs once between mission select and the level: Start clears the per-run fields of MainGameInfo,
 * reports the chosen mission to the ad service, hides the banner and loads scene 4 at once.
 */
using UnityEngine;
using GlobalInfo;

public class LoadingBehaviour : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
        // The reset has to come before the level scene loads, because that scene reads these
        // shared statics. currentMission is left alone, so the choice made on the select screen
        // survives.
        Reset();

		// The screen name is built from the zero-based index, so the third mission logs as
		// Level_2.
		ConsoliAds.Instance.LogScreen  ("Level_" + MainGameInfo.currentMission.ToString ());
		ConsoliAds.Instance.hideAdmobBanner();
		Application.LoadLevel(4);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Puts health back to 100, zeroes speeds, angles, counters and positions, clears the state
    /// flags and selects the M4. Score, killedNumber and the sound settings are not touched here.
    /// </summary>
    private void Reset()
    {
        MainGameInfo.chHor_Speed = 0.0f;
        MainGameInfo.chVer_Speed = 0.0f;
        MainGameInfo.scrHor_Speed = 0.0f;
        MainGameInfo.scrVer_Speed = 0.0f;
        MainGameInfo.m4_vertAngle = 0.0f;
        MainGameInfo.whiteEagle_vertAngle = 0.0f;
        MainGameInfo.health = 100.0f;
        MainGameInfo.gameTime = 0.0f;
        MainGameInfo.distanceToTarget = 0.0f;
        MainGameInfo.fireLaunchedFlag = false;
        MainGameInfo.pauseFlag = false;
        MainGameInfo.aimFlag = false;
        MainGameInfo.shotPeriod = false;
        MainGameInfo.sitFlag = false;
        MainGameInfo.reloading = false;
        MainGameInfo.vehicleExplosionFlag = false;
        MainGameInfo.meleeAttackingFlag = false;
        MainGameInfo.animActionFlag = false;
        MainGameInfo.levelComplete = false;
        MainGameInfo.aimReady = false;
        MainGameInfo.specialCam = false;
        MainGameInfo.autoAim = false;
        MainGameInfo.readyToShot = false;

        MainGameInfo.crossHair_Pos = Vector2.zero;
        MainGameInfo.bulletCounter = 0;
        MainGameInfo.grenadeCount = 0;
        MainGameInfo.currentBulletCount = 0;
        MainGameInfo.currentGrenadeCount = 0;
        MainGameInfo.destroyedVehicleCount = 0;

        MainGameInfo.clearEnemies = false;
        MainGameInfo.targetPos = Vector3.zero;
        MainGameInfo.switchWeapon = false;

        MainGameInfo.aimedPos = Vector3.zero;

        MainGameInfo.currentWeaponType = WeaponType.M4;
        MainGameInfo.m4_Health_Damage = 3f;
        MainGameInfo.white_Health_Damage = 10f;
        MainGameInfo.grenade_Health_Damage = 100f;
        MainGameInfo.levelFail = false;
    }
}
