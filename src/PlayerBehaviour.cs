/*
 * Handles the player character's per-frame weapon state and its reactions. LateUpdate ejects shell
 * casings while firing and writes the signed vertical aim angle into MainGameInfo.m4_vertAngle.
 * The handlers react to damage, grenade throws, sitting, reloads and weapon changes. Timed effects
 * run as coroutines that later clear flags such as reloading, switchWeapon and the private
 * hitAction guard. Everything reads and writes the statics in MainGameInfo, so the values other
 * scripts leave in aimedPos, targetPos, currentWeaponType and the state flags decide what happens
 * each frame.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;

public class PlayerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Time since the last ejected casing. It is not cleared when firing stops, so the first casing
    /// of a new burst can come sooner than 0.2 s.
    /// </summary>
    private float           catridgeTimeCounter;
    private bool            hitAction;
    private int				randIndex;      // Random index value for select blood splat object randomly
    private float           originTpAngle,  // variable to store the originl angle between player to shot
        lastTpAngle;   // Variable to store the last angle between player to shot
    private AudioSource     audioSource;    // Playing human sounds

    public GameObject mgCatridge, grenade;
    public Transform catridge_Pos, aoc_catridge_Pos, 
                     m4_shotPos,
                     grenadeThrowPos;

    public GameObject mainBlood;
    public GameObject[] hdBloodSplat;
    public GameObject noiseSplat;
    public GameObject bloodParticle;

    public AudioClip human_greande_Clip, human_Bullet_Hit,
                     human_Death_Clip;

    public GameObject[] weapon;

    private Vector3     levelAimedPos = Vector3.zero;

	// Use this for initialization
	void Awake () 
    {
        
	}

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
		// The AudioSource is taken from the main camera one frame late, and the handlers below
		// play their clips through it.
		audioSource = Camera.main.GetComponent<AudioSource>();
    }

	// Update is called once per frame
	void Update () 
    {
	}

    void LateUpdate()
    {
        // While sitting, paused or after the level ends, no casings are ejected and the aim angle
        // keeps its last value.
        if (MainGameInfo.sitFlag || 
            MainGameInfo.pauseFlag ||
            MainGameInfo.levelFail ||
            MainGameInfo.levelComplete) return;

        if (MainGameInfo.shotPeriod && MainGameInfo.currentWeaponType != WeaponType.White_Eage)
        {
            catridgeTimeCounter += Time.deltaTime;

            // Casings are spaced by more than 0.2 s of firing, which at 60 fps is roughly one
            // every 13 frames.
            if (catridgeTimeCounter > 0.2f)
            {
                if (MainGameInfo.currentWeaponType != WeaponType.Aoc)
                {
                    Instantiate(mgCatridge, catridge_Pos.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(mgCatridge, aoc_catridge_Pos.position, Quaternion.identity);
                } 
                catridgeTimeCounter = 0.0f;
            }
        }

        // Calc vertical angle of M4
        switch (MainGameInfo.currentWeaponType)
        {
            // levelAimedPos is aimedPos brought to muzzle height. The angle between the flat and
            // real directions is the vertical aim. A target 10 ahead and 10 up gives 45.
            case WeaponType.M4:
                levelAimedPos = new Vector3(MainGameInfo.aimedPos.x, m4_shotPos.position.y, MainGameInfo.aimedPos.z);
                MainGameInfo.m4_vertAngle = Vector3.Angle((levelAimedPos - m4_shotPos.position).normalized,
                                                          (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                // Vector3.Angle is unsigned, so the sign comes from comparing angles to world up:
                // the flat direction sits at 90, and a target below the muzzle is more than 90
                // from up. A target 10 ahead and 10 down gives 135 against 90, so the result
                // becomes -45.
                originTpAngle = Vector3.Angle(Vector3.up, (levelAimedPos - m4_shotPos.position).normalized);
                lastTpAngle = Vector3.Angle(Vector3.up, (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                if (originTpAngle < lastTpAngle)
                {
                    MainGameInfo.m4_vertAngle = -MainGameInfo.m4_vertAngle;
                }

                break;
            // Grenade and RPG leave m4_vertAngle at whatever the previous gun wrote.
            case WeaponType.Grenade:
                break;
            // The Ak47, Aoc and White_Eage cases repeat the M4 calculation, all measured from
            // m4_shotPos.
            case WeaponType.Ak47:
                levelAimedPos = new Vector3(MainGameInfo.aimedPos.x, m4_shotPos.position.y, MainGameInfo.aimedPos.z);
                MainGameInfo.m4_vertAngle = Vector3.Angle((levelAimedPos - m4_shotPos.position).normalized,
                                                          (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                originTpAngle = Vector3.Angle(Vector3.up, (levelAimedPos - m4_shotPos.position).normalized);
                lastTpAngle = Vector3.Angle(Vector3.up, (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                if (originTpAngle < lastTpAngle)
                {
                    MainGameInfo.m4_vertAngle = -MainGameInfo.m4_vertAngle;
                }

                break;
            case WeaponType.RPG:
                break;
            case WeaponType.Aoc:
                levelAimedPos = new Vector3(MainGameInfo.aimedPos.x, m4_shotPos.position.y, MainGameInfo.aimedPos.z);
                MainGameInfo.m4_vertAngle = Vector3.Angle((levelAimedPos - m4_shotPos.position).normalized,
                                                          (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                originTpAngle = Vector3.Angle(Vector3.up, (levelAimedPos - m4_shotPos.position).normalized);
                lastTpAngle = Vector3.Angle(Vector3.up, (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                if (originTpAngle < lastTpAngle)
                {
                    MainGameInfo.m4_vertAngle = -MainGameInfo.m4_vertAngle;
                }


                break;
            case WeaponType.White_Eage:
                levelAimedPos = new Vector3(MainGameInfo.aimedPos.x, m4_shotPos.position.y, MainGameInfo.aimedPos.z);
                MainGameInfo.m4_vertAngle = Vector3.Angle((levelAimedPos - m4_shotPos.position).normalized,
                                                          (MainGameInfo.aimedPos - m4_shotPos.position).normalized);

                originTpAngle = Vector3.Angle(Vector3.up, (levelAimedPos - m4_shotPos.position).normalized);
                lastTpAngle = Vector3.Angle(Vector3.up, (MainGameInfo.aimedPos - m4_shotPos.position).normalized);
                if (originTpAngle < lastTpAngle)
                {
                    MainGameInfo.m4_vertAngle = -MainGameInfo.m4_vertAngle;
                }

                break;
            default:
                break;
        }
    }

    void OnCharacterGrenadeThrow()
    {

        audioSource.PlayOneShot(human_greande_Clip);

        StartCoroutine(GrenadeThrowingDelay());
    }

    // Be called when player's character has atacked
    void OnDamage(float val)
    {
        if (MainGameInfo.pauseFlag ||
            MainGameInfo.levelFail ||
            MainGameInfo.levelComplete) return;

        // Damage stops once health is below zero, while exactly 0 still takes hits. This return
        // also means the death clip below plays only on the hit that crosses zero.
        if (MainGameInfo.health < 0) return;

        print(val);

        // The caller's amount is replaced by a per-mission value, so mission index 3 takes 0.8 and
        // health 100 falls to 99.2. Index 5 and any other index keep the amount passed in.
        switch (MainGameInfo.currentMission)
        {
            case 0: val = 0.2f;
                break;
            case 1: val = 0.4f;
                break;
            case 2: val = 0.5f;
                break;
            case 3: val = 0.8f;
                break;
            case 4: val = 1.2f;
                break;
            case 5: 
                break;
            default:
                break;
        }

        MainGameInfo.health -= val;

        // hitAction limits the sound, screen splat and OnCharacterHit message to one per HitAction
        // cycle of about a second. Hits inside that window still lower health.
        if (!hitAction)
        {
            audioSource.volume = 1.0f;

            audioSource.PlayOneShot(human_Bullet_Hit);
            StartCoroutine(HitAction());

            SendMessage("OnCharacterHit", SendMessageOptions.DontRequireReceiver);

            hitAction = true;
        }

        if (MainGameInfo.health < 50)
        {
            mainBlood.SetActive(true);
        }

        if (MainGameInfo.health < 0)
        {
            audioSource.PlayOneShot(human_Death_Clip);
        }

    }

    public void OnCharacterShotReleased()
    {
        // White_Eage casings are spawned once per released shot here, since LateUpdate leaves that
        // weapon out of timed ejection.
        if (MainGameInfo.currentWeaponType == WeaponType.White_Eage)
        {
            Instantiate(mgCatridge, catridge_Pos.position, Quaternion.identity);
        }

    }

    public void ChangeWeapon()
    {
        // Started by name, so the pending swap can be cancelled with StopCoroutine using the same
        // string.
        StartCoroutine("DelayChangeWeapon");
    }
    IEnumerator DelayChangeWeapon()
    {
        yield return new WaitForSeconds(.5f);
        // After 0.5 s the models follow currentWeaponType: Ak47 hides every entry, White_Eage
        // shows weapon[0], M4 shows weapon[1], and other types leave the models as they are.
        if (MainGameInfo.currentWeaponType == WeaponType.Ak47)
        {
            foreach (GameObject gb in weapon)
            {
                gb.SetActive(false);
            }
        }
        else if(MainGameInfo.currentWeaponType == WeaponType.White_Eage)
        {
            foreach (GameObject gb in weapon)
            {
                gb.SetActive(false);
            }

            weapon[0].SetActive(true);
        }
        else if(MainGameInfo.currentWeaponType == WeaponType.M4)
        {
            foreach (GameObject gb in weapon)
            {
                gb.SetActive(false);
            }

            weapon[1].SetActive(true);
        }
        // The swap is done, so the weapon can be switched again.
        MainGameInfo.switchWeapon = false;
    }

    void OnCharacterSitPressed()
    {
        // While sitFlag is set, LateUpdate neither ejects casings nor updates the aim angle.
        MainGameInfo.sitFlag = !MainGameInfo.sitFlag;
    }

    void OnCharacterReload()
    {
        StartCoroutine(ReloadDelay());
    }
    // Coroutine to end the reload after 1 second
    IEnumerator ReloadDelay()
    {
        // Only clears the flag, since nothing in this script sets reloading to true.
        yield return new WaitForSeconds(1.0f);
        MainGameInfo.reloading = false;
    }
    // Coroutine to change blood action after 1 second
    IEnumerator HitAction()
    {
        // Random show blood splat animation
        randIndex = UnityEngine.Random.Range(0, 3);

        // Random.Range with int arguments gives 0, 1 or 2, so only the first three splat objects
        // are ever chosen.
        hdBloodSplat[randIndex].SetActive(true);
        noiseSplat.SetActive(true);

        // Destroy takes effect at the end of the frame. The old tweens are therefore gone after
        // the wait, and the fresh ones added below restart the fade instead of clashing with a
        // running one.
        if (hdBloodSplat[randIndex].GetComponent<TweenAlpha>() != null)
        {
            Destroy(hdBloodSplat[randIndex].GetComponent<TweenAlpha>());
        }

        if (noiseSplat.GetComponent<TweenAlpha>() != null)
        {
            Destroy(noiseSplat.GetComponent<TweenAlpha>());
        }

        // Wait for remove all components action
        yield return new WaitForEndOfFrame();

        hdBloodSplat[randIndex].AddComponent<TweenAlpha>();
        hdBloodSplat[randIndex].GetComponent<TweenAlpha>().from = 0.5f;
        hdBloodSplat[randIndex].GetComponent<TweenAlpha>().to = 0.0f;
        hdBloodSplat[randIndex].GetComponent<TweenAlpha>().duration = 1.0f;

        noiseSplat.AddComponent<TweenAlpha>();
        noiseSplat.GetComponent<TweenAlpha>().from = 0.2f;
        noiseSplat.GetComponent<TweenAlpha>().to = 0.0f;
        noiseSplat.GetComponent<TweenAlpha>().duration = 1.0f;

        bloodParticle.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        bloodParticle.SetActive(false);
        hdBloodSplat[randIndex].SetActive(false);
        noiseSplat.SetActive(false);

        // Clearing the guard lets the next hit play its effects again.
        hitAction = false;
    }
    // Coroutine to grenade Throwing with delay
    IEnumerator GrenadeThrowingDelay()
    {
        yield return new WaitForSeconds(.5f);

        // The grenade is pushed toward MainGameInfo.targetPos with a fixed force of 7000 along the
        // normalized direction, so distance to the target does not change the push.
        GameObject throwenGrenade = (GameObject)Instantiate(grenade, grenadeThrowPos.position, Quaternion.identity);
        throwenGrenade.rigidbody.AddForce((MainGameInfo.targetPos - throwenGrenade.transform.position).normalized * 7000.0f);
    }
}
