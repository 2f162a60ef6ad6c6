/*
 * Runs one mission of a scene where the player character rides a horse or a cart. Awake places the
 * mount, rider and camera from per-mission spawn points. Start sets ammo, enemy count and time
 * limit, then plays the briefing. Update reads the touch controller each frame to drive aiming,
 * firing, the HUD and a victory and failure check about once per second. Shared state lives in
 * GlobalInfo.MainGameInfo, which this class writes and reads back, and pauseFlag gates most
 * actions. Button handlers forward actions to the character with SendMessage, and end-of-level
 * coroutines show panels before loading another scene.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	
	public TouchController myTouchController;
	public Transform mainCharacter;
	public GameObject typewriterEffect;
	public GameObject eagleBulletTrail;
	public GameObject bulletTrail;

	public GameObject bulletParticle;
	public GameObject aocBulletTrail;

	public GameObject aocBulletParticle;
	public GameObject heliBulletTrail;
	public GameObject heliBulletParticle;
	public GameObject concreteImpactParticle;
	public GameObject metalImpactParticle;
	public GameObject woodImpactParticle;
	public GameObject railwaystationImpactParticle;
	public GameObject cameraHandler;
	/// <summary>
	/// Indexed by currentMission; each entry is the parent of that mission's targets, and the
	/// mission counts as complete once it has no children left.
	/// </summary>
	public GameObject[] levelMembers;
	public GameObject[] levelEnvironment;
	public GameObject grenadeOffset;
	public GameObject miniMap;

	public GameObject aimSprite;
	public GameObject objectiveCompleteLabel;
	public GameObject mainUIPanel;
	public GameObject pausePanel;
	public GameObject clearPanel;
	public GameObject failPanel;
	public GameObject backgroundPanel;
	public GameObject comingSoonPanel;

	public GameObject bottomRightPanel;
	public GameObject grenadeButton;
	public UILabel missionNumber;
	public UILabel bulletAmmo_Label;
	public UILabel grenadeAmmo_Label;
	public UILabel time_Label;
	public UILabel level_Fails_no_Health;
	public UILabel level_Fails_no_Time;
	public UISlider healthBar;

	public GameObject switchWeaponButton;
	/// <summary>
	/// Overwritten every frame in Update from the touchValue slider, so the Inspector value only
	/// matters before the first unpaused frame.
	/// </summary>
	public float touchInterpolation=3f;
	/// <summary>
	/// Seconds between automatic rounds while the trigger is held, and the threshold for
	/// readyToShot.
	/// </summary>
	public float shot_Range=0.3f;
	public GameObject blackPanel;
	public GameObject buttonSoundObject;
	public GameObject finalMissionBriefingObject;
	public GameObject finalActionCamera;
	/// <summary>
	/// Spawn points indexed by currentMission; Awake needs an entry for every mission that can be
	/// loaded.
	/// </summary>
	public Transform[] initPos;
	public UIBasicSprite healthSprite;

	/// <summary>
	/// True for one second after a White_Eage shot; OnShotReleased refuses another shot while it is
	/// set.
	/// </summary>
	private bool whilteEagleActionFlag;
	private Vector3 meleePos=Vector3.zero;
	/// <summary>
	/// Set for the two seconds JumpAction runs, so a held jump key starts only one jump at a time.
	/// </summary>
	private bool jumpFlag;
	/// <summary>
	/// Set when the last mission has been cleared, so OnReplayButtonPressed does not step
	/// currentMission back.
	/// </summary>
	private bool finalMission;
	/// <summary>
	/// Grows with each frame's time and is not reset in this class.
	/// </summary>
	private float shotTimeCount;
	/// <summary>
	/// Accumulates time only while a held shot is in progress, and is zeroed each time a round is
	/// due.
	/// </summary>
	private float shotDelay_Time;
	/// <summary>
	/// Collects frame time so that the objective and failure checks run about once per second, not
	/// every frame.
	/// </summary>
	private float checkLevelTime;
	private float uiDisplayValue;
	private float uiTimeValue;
	/// <summary>
	/// Set once the success sequence starts; OnReplayButtonPressed uses it to undo the mission
	/// advance made by LevelCleared.
	/// </summary>
	private bool missionSuccess;
	/// <summary>
	/// Set by OnSkip so the pending MissionBriefing coroutine stops after its wait instead of
	/// repeating the setup.
	/// </summary>
	private bool skipFlag;
	Ray tpCenterScreenRay;

	/// <summary>
	/// Target count for the mission. Update subtracts killedNumber from it for the enemies-left
	/// label.
	/// </summary>
	private int level_Enemy_Count;
	/// <summary>
	/// Guards the success sequence so it runs only once, even though levelComplete stays true on
	/// later checks.
	/// </summary>
	bool levelFinished;
	/// <summary>
	/// Built in Start as every layer except layer 10, and used by the center-screen raycast.
	/// </summary>
	int layerMask;
	/// <summary>
	/// Result of the most recent center-screen raycast. Firing reads it later, so it can describe
	/// an earlier frame.
	/// </summary>
	RaycastHit hitInfo;
	/// <summary>
	/// True when hitInfo holds a real hit from the last raycast; it must be checked before
	/// hitInfo.collider is read.
	/// </summary>
	bool raycastFlag;

	Collider[] findColliders;
	/// <summary>
	/// False until the briefing ends or is skipped; while false and paused, a click skips the
	/// briefing.
	/// </summary>
	bool briefingFinishFlag;
	/// <summary>
	/// Main camera's AudioSource. It plays the running loop and all one-shot weapon and result
	/// sounds.
	/// </summary>
	AudioSource mainAudioSource;

	public GameObject aocAim;
	public GameObject actionCamera;
	/// <summary>
	/// Briefing cameras and UI, indexed by currentMission, shown by MissionBriefing and hidden when
	/// it ends or by OnSkip.
	/// </summary>
	public GameObject[] missionBriefingsCam;
	public GameObject[] missionBriefingsUI;
	public AudioClip human_m16_singleShot;
	public AudioClip human_Scope_singleShot;
	public AudioClip helicopterSound;
	public AudioClip human_greande_Attacking;
	public AudioClip human_running_Sound;
	public AudioClip human_meleeAttacking;
	public AudioClip human_reloading;
	public AudioClip human_Scope_reloading;
	public AudioClip levelSuccess;
	public AudioClip levelFailure;
	/// <summary>
	/// Camera spawn points indexed by currentMission, matched one-to-one with initPos.
	/// </summary>
	public Transform[] cameraInitPos;
	public Transform mainCameraHandler;
	public Transform mainHorsePlayer;
	public Transform mainCart;
	/// <summary>
	/// Scenery sets: mission 0 uses entry 0, mission 1 uses entry 1, and every later mission uses
	/// entry 2.
	/// </summary>
	public GameObject[] environment;
	public UILabel score;
	public UILabel enemyLabel;
	public UISlider touchValue;
	public GameObject jumpButton;
	public UISprite jumpSprite;
	void Awake(){
		// Clears a jump state that could carry over in the static game info from a previous scene.
		GlobalInfo.MainGameInfo.horseJumpFlag=false;
		if(GlobalInfo.MainGameInfo.currentMission == 0){
			environment[0].SetActive(true);
		}else if(GlobalInfo.MainGameInfo.currentMission==1){
			environment[1].SetActive(true);
		}else{
			environment[2].SetActive(true);
		}
		// Resets the kill tally so the enemies-left label starts from the full level_Enemy_Count.
		GlobalInfo.MainGameInfo.killedNumber=0;
		mainHorsePlayer.transform.position=initPos[GlobalInfo.MainGameInfo.currentMission].position;
		mainHorsePlayer.transform.rotation=initPos[GlobalInfo.MainGameInfo.currentMission].rotation;
		// The cart is placed 7 units ahead of the spawn point along its forward axis, while the
		// horse sits on the spawn point itself.
		mainCart.transform.position=initPos[GlobalInfo.MainGameInfo.currentMission].position+initPos[GlobalInfo.MainGameInfo.currentMission].forward*7f;
		mainCart.transform.rotation=initPos[GlobalInfo.MainGameInfo.currentMission].rotation;
		

		// Missions 2 and 3 use the cart and all others use the horse. The rider is parented to
		// whichever mount is active so that it moves with it.
		if(GlobalInfo.MainGameInfo.currentMission == 2 || GlobalInfo.MainGameInfo.currentMission == 3){
			mainHorsePlayer.gameObject.SetActive(false);
			mainCart.gameObject.SetActive(true);
			mainCharacter.transform.parent=mainCart;
		}else{
			mainHorsePlayer.gameObject.SetActive(true);
			mainCart.gameObject.SetActive(false);
			mainCharacter.transform.parent=mainHorsePlayer;
		}
		// The 3-unit lift uses the character's up axis as it was before the rotation on the next
		// line is applied.
		mainCharacter.transform.position=initPos[GlobalInfo.MainGameInfo.currentMission].position+mainCharacter.transform.up*3f;
		mainCharacter.transform.rotation=initPos[GlobalInfo.MainGameInfo.currentMission].rotation;

		mainCameraHandler.transform.position=cameraInitPos[GlobalInfo.MainGameInfo.currentMission].position;
		mainCameraHandler.transform.rotation=cameraInitPos[GlobalInfo.MainGameInfo.currentMission].rotation;
	}

	// Use this for initialization
	IEnumerator Start () {
		// The rest of Start runs after this short wait, and the wait comes before the ButtonSound
		// object is looked up by name.
		yield return new WaitForSeconds(0.05f);
		buttonSoundObject=GameObject.Find("ButtonSound");
		// Parenting the button sound under the main camera makes it follow the camera.
		buttonSoundObject.transform.parent=Camera.main.transform;
		finalMission=false;
		GlobalInfo.MainGameInfo.isInTrigger=false;
		GlobalInfo.MainGameInfo.currentGrenadeCount=3;
		mainUIPanel.SetActive(false);

		
		// The game stays paused, with touch input off and the action camera on, until the briefing
		// ends or is skipped.
		GlobalInfo.MainGameInfo.pauseFlag=true;
		myTouchController.gameObject.SetActive(false);
		actionCamera.SetActive(true);
		briefingFinishFlag=false;

		if (Camera.main.GetComponent<AudioSource>()!=null){
			mainAudioSource=Camera.main.GetComponent<AudioSource>();
		}	
		
		// soundFlag mutes or unmutes every sound through the global listener volume.
		if(GlobalInfo.MainGameInfo.soundFlag){
			AudioListener.volume=1f;
		}else{
			AudioListener.volume=0f;
		}
		
		// Per-mission setup. Missions 0 to 4 start with a 7-round White_Eage and an enemy count of
		// 15, 20, 25, 30 and 25. Their time limits are 300, 400, 500, 600 and 700 seconds. Mission
		// 5 only sets the weapon and a 120-second limit, so the bullet count and level_Enemy_Count
		// keep the values they already had.
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				GlobalInfo.MainGameInfo.currentBulletCount=7;
				level_Enemy_Count=15;
				GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
				GlobalInfo.MainGameInfo.gameTime=300f;
				
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				break;
			case 1:
				// Only mission 1 turns on the on-screen jump button.
				jumpButton.SetActive(true);
				GlobalInfo.MainGameInfo.currentBulletCount=7;
			level_Enemy_Count=20;
			GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
				GlobalInfo.MainGameInfo.gameTime=400f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				break;
			case 2:
				GlobalInfo.MainGameInfo.currentBulletCount=7;
				level_Enemy_Count=25;
				GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
				GlobalInfo.MainGameInfo.gameTime=500f;	
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				break;
			case 3:
				GlobalInfo.MainGameInfo.currentBulletCount=7;
				level_Enemy_Count=30;
				GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
				GlobalInfo.MainGameInfo.gameTime=600f;	
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				break;
			case 4:
				GlobalInfo.MainGameInfo.currentBulletCount=7;
				level_Enemy_Count=25;
				GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
				GlobalInfo.MainGameInfo.gameTime=700f;	
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				break;
			case 5:
				GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
				GlobalInfo.MainGameInfo.gameTime=120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				break;
		}
		StartCoroutine(MissionBriefing());
		// 1<<10 selects layer 10, and the bitwise NOT selects every other layer. Raycasts with
		// this mask pass through colliders on layer 10.
		layerMask=1<<10;
		layerMask=~layerMask;
	
		ConsoliAds.Instance.hideAdmobBanner();
	}
	
	IEnumerator MissionBriefing(){
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
		typewriterEffect.SetActive(true);
		// The briefing lasts 10.5 seconds unless the player skips it first, and OnSkip performs
		// the same teardown as the code below.
		yield return new WaitForSeconds(10.5f);
		if(skipFlag){
			yield break;
		}
		typewriterEffect.SetActive(false);
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		miniMap.SetActive(true);
		// Every listed mission enables the same character controller and camera rig. A mission
		// outside 0 to 5 leaves them disabled.
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 1:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 2:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 3:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 4:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 5:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
		}
		
		actionCamera.SetActive(false);
		mainUIPanel.SetActive(true);
		myTouchController.gameObject.SetActive(true);
		// Unpausing here lets Update run its full input and HUD path from the next frame.
		GlobalInfo.MainGameInfo.pauseFlag=false;
		briefingFinishFlag=true;
		GlobalInfo.MainGameInfo.aimFlag=true;
		missionNumber.gameObject.SetActive(true);
		// Missions are zero-based internally, so mission 0 is shown as Mission 1.
		missionNumber.text="Mission "+(GlobalInfo.MainGameInfo.currentMission+1);
	}
	
	// Update is called once per frame
	void Update () {
		// During the briefing, a mouse click or touch skips it. Nothing else in Update runs until
		// the briefing is finished.
		if(GlobalInfo.MainGameInfo.pauseFlag&&!briefingFinishFlag){
			//skip
			if(Input.GetMouseButtonDown(0)){
				OnSkip();
			}
			return ;
		}
		// GetKey is true on every frame the key is held. OnJumpPressed ignores repeats through
		// jumpFlag.
		if (Input.GetKey (KeyCode.A)) {
			OnJumpPressed ();
		}
		if(Input.GetKeyDown (KeyCode.Escape)){
			// Escape does nothing once the level has been won or lost, so it cannot reopen play
			// over the result panels.
			if(GlobalInfo.MainGameInfo.levelComplete||GlobalInfo.MainGameInfo.levelFail){
				return;
			}
			if(GlobalInfo.MainGameInfo.pauseFlag){
				OnResumeButtonClicked();
			}else{
			OnPauseButtonClicked();
			}
		}

		// While paused, the main audio is silenced every frame. OnResumeButtonClicked restores the
		// volume.
		if(GlobalInfo.MainGameInfo.pauseFlag) {
			aocAim.SetActive(false);
			if (mainAudioSource!=null) mainAudioSource.volume=0f;
			return;
		}

		score.text=GlobalInfo.MainGameInfo.score.ToString();
		// Example: with 15 enemies and 4 killed, the label shows 11. The clamp keeps the label
		// between 0 and 100 even if kills exceed the count.
		int enemiesLeft=level_Enemy_Count-GlobalInfo.MainGameInfo.killedNumber;
		enemiesLeft=Mathf.Clamp(enemiesLeft,0,100);
		enemyLabel.text= enemiesLeft.ToString();
		
		if(mainAudioSource!= null){
			mainAudioSource.volume=1f;
		}
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && GlobalInfo.MainGameInfo.aimFlag){
			aocAim.SetActive(true);
			aimSprite.SetActive(false);
		}else{
			aocAim.SetActive(false);
		}
	
		shotTimeCount+=Time.deltaTime;
		if(shotTimeCount > shot_Range){
			GlobalInfo.MainGameInfo.readyToShot=true;
			
		}

		// Maps the slider range 0 to 1 onto a look sensitivity of 7 to 57. For example, 0.5 gives
		// 32.
		touchInterpolation=touchValue.value*50f+7f;
		// The look deltas scale with frame time. Example: a full axis of 1 at 0.016 s and
		// sensitivity 32 gives 0.512, and the clamp below caps any value at 1.
		GlobalInfo.MainGameInfo.scrHor_Speed=myTouchController.GetAxis("Mouse X") * Time.deltaTime * touchInterpolation;
		GlobalInfo.MainGameInfo.scrVer_Speed=myTouchController.GetAxis("Mouse Y") * Time.deltaTime * touchInterpolation;
		
		// Movement axes are halved, so a full stick press gives 0.5.
		GlobalInfo.MainGameInfo.chVer_Speed=myTouchController.GetAxis("Vertical") * 0.5f;
		GlobalInfo.MainGameInfo.chHor_Speed=myTouchController.GetAxis("Horizontal") * 0.5f;
		
		GlobalInfo.MainGameInfo.scrHor_Speed=Mathf.Clamp(GlobalInfo.MainGameInfo.scrHor_Speed,-1,1);
		GlobalInfo.MainGameInfo.scrVer_Speed=Mathf.Clamp(GlobalInfo.MainGameInfo.scrVer_Speed,-1,1);
		GlobalInfo.MainGameInfo.chVer_Speed=Mathf.Clamp(GlobalInfo.MainGameInfo.chVer_Speed,-1,1);
		GlobalInfo.MainGameInfo.chHor_Speed=Mathf.Clamp(GlobalInfo.MainGameInfo.chHor_Speed,-1,1);
		
		
		// The running sound follows the sum of both axes. Equal and opposite values, such as 0.3
		// and -0.3, sum to zero and pause it.
		if((GlobalInfo.MainGameInfo.chVer_Speed+GlobalInfo.MainGameInfo.chHor_Speed) != 0f){
			if(!mainAudioSource.isPlaying){
				mainAudioSource.volume=1f;
				mainAudioSource.clip=human_running_Sound;
				mainAudioSource.Play();
			}
		}else if((GlobalInfo.MainGameInfo.chVer_Speed+GlobalInfo.MainGameInfo.chHor_Speed) == 0f && mainAudioSource!=null){
			mainAudioSource.Pause();
		}

		if(myTouchController.GetButtonDown("FireButton")){
			OnShotPressed();
		}
		
		if(myTouchController.GetButtonUp("FireButton")){
			OnShotReleased();
		}
	
		// The crosshair ray is cast from the exact screen center. While sitting, the ray,
		// targetPos and crosshair color are left as they were.
		if(!GlobalInfo.MainGameInfo.sitFlag){	tpCenterScreenRay=Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.5f,Screen.height*0.5f,0f));
			if(Physics.Raycast(tpCenterScreenRay,out hitInfo, Mathf.Infinity ,layerMask)){
				GlobalInfo.MainGameInfo.targetPos=hitInfo.point;
				raycastFlag=true;
			}else{
				// On a miss, the target is taken 300 units along the ray so that shots still have
				// a far point to travel toward.
				GlobalInfo.MainGameInfo.targetPos=tpCenterScreenRay.GetPoint(300);
				raycastFlag=false;
			}
		
	
			GlobalInfo.MainGameInfo.aimedPos=tpCenterScreenRay.GetPoint(300);

			
			if(raycastFlag){
				// The crosshair turns red over colliders tagged AIPlayer or Box, the same tags
				// that OnDamage is sent to.
				if(hitInfo.collider.CompareTag("AIPlayer") || hitInfo.collider.CompareTag("Box")){
					aimSprite.GetComponent<UISprite>().color=new Color(0.8f,0.1f,0.1f,1.0f);			
				}else{
					aimSprite.GetComponent<UISprite>().color=new Color(1.0f,1.0f,1.0f,1.0f);	
				}
			}else{
				aimSprite.GetComponent<UISprite>().color=new Color(1.0f,1.0f,1.0f,1.0f);
			}
		}
		
		
		
		// The hold-to-fire loop fires one round every shot_Range seconds (0.3 by default) while
		// the trigger is held and no reload is running. White_Eage fires on release instead.
		if(GlobalInfo.MainGameInfo.shotPeriod&&!GlobalInfo.MainGameInfo.reloading){
			shotDelay_Time+=Time.deltaTime;
			if(shotDelay_Time >= shot_Range){
				shotDelay_Time=0f;
				bool roundFired=false;
				if(GlobalInfo.MainGameInfo.currentBulletCount > 0){
					// Only these four types spend ammo in the hold loop. For White_Eage nothing is
					// fired here, because its round is spent in OnShotReleased.
					if(GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.Ak47 ||
						GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.M4 ||
						GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.Aoc ||
						GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.Gattling
						){
						GlobalInfo.MainGameInfo.currentBulletCount--;
						roundFired=true;
						mainAudioSource.volume=1.0f;
						if(GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.M4){
							mainAudioSource.PlayOneShot(human_m16_singleShot);
						}else if(GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.Gattling){
							mainAudioSource.PlayOneShot(human_m16_singleShot);
						}else if (GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.Aoc){
							mainAudioSource.PlayOneShot(human_Scope_singleShot);
						}
					}
				}else{
					// An empty magazine during a held shot ends the shot and reloads
					// automatically. The magazine refills to the same capacities used by
					// OnReloadButtonPressed: 30, 7, 35 and 30.
					OnShotReleased();
				GlobalInfo.MainGameInfo.shotPeriod=false;
					switch(GlobalInfo.MainGameInfo.currentWeaponType){
						case GlobalInfo.WeaponType.M4:
							GlobalInfo.MainGameInfo.currentBulletCount=30;
							mainAudioSource.PlayOneShot(human_reloading,1.0f);
							break;
						case GlobalInfo.WeaponType.White_Eage:
							GlobalInfo.MainGameInfo.currentBulletCount=7;
						break;
						case GlobalInfo.WeaponType.Ak47:
							mainAudioSource.PlayOneShot(human_reloading,1.0f);
							GlobalInfo.MainGameInfo.currentBulletCount=35;
							break;
						case GlobalInfo.WeaponType.Aoc:
						// For Aoc, this toggles aiming. If the scope was up, it is lowered before
						// the reload.
						OnAimPressed();
							mainAudioSource.PlayOneShot(human_Scope_reloading,1.0f);
							GlobalInfo.MainGameInfo.currentBulletCount=30;
							break;
						// Other types, such as Gattling, get no refill here but still enter the
						// reloading state below.
						default:
							break;
					}
					
					GlobalInfo.MainGameInfo.reloading=true;
					mainCharacter.SendMessage("OnCharacterReload",SendMessageOptions.DontRequireReceiver);
					
				}
				// Impact effects and damage use the hit from the most recent center-screen
				// raycast, only for a round fired. That ray is only refreshed while not sitting.
				if(raycastFlag && roundFired){
					if(hitInfo.collider.CompareTag("Sand")){
						Instantiate(concreteImpactParticle,GlobalInfo.MainGameInfo.targetPos+new Vector3(0,0.3f,0),Quaternion.identity);
					}
					if(hitInfo.collider.CompareTag("Metal")){
						Instantiate(metalImpactParticle,GlobalInfo.MainGameInfo.targetPos+new Vector3(0,0.3f,0),Quaternion.identity);
					}
					if(hitInfo.collider.CompareTag("Wood")){
						Instantiate(woodImpactParticle,GlobalInfo.MainGameInfo.targetPos+new Vector3(0,0.3f,0),Quaternion.identity);
					}
			
					if(hitInfo.collider.CompareTag("AIPlayer")|| hitInfo.collider.CompareTag("Box")){
						
						hitInfo.collider.gameObject.SendMessage("OnDamage", hitInfo.point, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				
			}
			
		}


		// The number after the slash is the magazine size for each type. Types not listed show
		// 500.
		switch(GlobalInfo.MainGameInfo.currentWeaponType){
			case GlobalInfo.WeaponType.M4:
				bulletAmmo_Label.text=GlobalInfo.MainGameInfo.currentBulletCount.ToString()+"/30";
				break;
			case GlobalInfo.WeaponType.White_Eage:
				bulletAmmo_Label.text=GlobalInfo.MainGameInfo.currentBulletCount.ToString()+"/7";
				break;
			case GlobalInfo.WeaponType.Ak47:
				bulletAmmo_Label.text=GlobalInfo.MainGameInfo.currentBulletCount.ToString()+"/35";
				break;
			case GlobalInfo.WeaponType.Aoc:
				bulletAmmo_Label.text=GlobalInfo.MainGameInfo.currentBulletCount.ToString()+"/30";
				break;
			default:
				bulletAmmo_Label.text=GlobalInfo.MainGameInfo.currentBulletCount.ToString()+"/500";
				break;
		}

		uiDisplayValue=GlobalInfo.MainGameInfo.health;
		// Health is shown as a 0 to 1 fraction. Example: health 75 fills 0.75 of the bar and the
		// sprite, and values outside 0 to 100 are clamped first.
		uiDisplayValue=Mathf.Clamp(uiDisplayValue,0f,100f);
		healthBar.value=uiDisplayValue/100f;
		healthSprite.fillAmount=uiDisplayValue/100f;
		grenadeAmmo_Label.text=GlobalInfo.MainGameInfo.currentGrenadeCount.ToString()+"/3";
		// Mission 13 hides the grenade count, and mission 0 shows the count without the "/3"
		// maximum.
		if(GlobalInfo.MainGameInfo.currentMission==13){
			grenadeAmmo_Label.text=string.Empty;
		}else if(GlobalInfo.MainGameInfo.currentMission == 0){
			grenadeAmmo_Label.text=GlobalInfo.MainGameInfo.currentGrenadeCount.ToString();
		}
		// The clock only runs while Update gets past the pause checks, so pausing freezes the
		// timer.
		GlobalInfo.MainGameInfo.gameTime-=Time.deltaTime;
		uiTimeValue=GlobalInfo.MainGameInfo.gameTime;
		// The clamp turns a negative remaining time into 0. Example: 299.6 seconds displays as
		// 299.
		uiTimeValue=Mathf.Clamp(uiTimeValue,0f,uiTimeValue);
		time_Label.text=Mathf.FloorToInt(uiTimeValue).ToString();
		
		
	//CheckLevelObjectives
		checkLevelTime+=Time.deltaTime;
		// Objectives are checked before failure on each tick. A level that completes and fails on
		// the same tick is handled by the guards inside both methods.
		if(checkLevelTime >1){
			CheckLevelObjectives();
			CheckLevelFailure();
			checkLevelTime=0;
		}

		// Every 120th frame, this forces a full garbage collection and unloads assets that are no
		// longer referenced.
		if ((Time.frameCount % 120) == 0)
		{
			// Force garbage collection regardless
			System.GC.Collect();
			Resources.UnloadUnusedAssets(); 
		}
		// The jump icon is shown bright only when a jump would be accepted: no jump in progress
		// and forward movement, the same test OnJumpPressed applies.
		if(!jumpFlag && GlobalInfo.MainGameInfo.chVer_Speed > 0){
			jumpSprite.color=new Color(1f,1f,1f);
		}else{
			jumpSprite.color=new Color(0.4f,0.4f,0.4f);
		}
	}
	public void OnAimPressed(){
		// Aiming cannot change while paused, during a character animation, or while sitting.
		if(GlobalInfo.MainGameInfo.pauseFlag||GlobalInfo.MainGameInfo.animActionFlag||GlobalInfo.MainGameInfo.sitFlag){
			return;
		}
		GlobalInfo.MainGameInfo.aimFlag=!GlobalInfo.MainGameInfo.aimFlag;
		if(GlobalInfo.MainGameInfo.aimFlag){
			if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc){
				aimSprite.SetActive(true);
			}
		}else{
			// Lowering the aim ends any held shot and hides the standard muzzle trail and
			// particle.
			aimSprite.SetActive(false);
			GlobalInfo.MainGameInfo.shotPeriod=false;
				bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
			
		}
	}
	void OnShotPressed(){
		// A press is refused with an empty magazine, during an animation, while sitting, or during
		// a reload.
		if(GlobalInfo.MainGameInfo.currentBulletCount <=0 || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.sitFlag|| GlobalInfo.MainGameInfo.reloading){
			return;
		}

		GlobalInfo.MainGameInfo.fireLaunchedFlag=true;
		// shotPeriod starts the hold-to-fire loop in Update, and OnShotReleased clears it.
		GlobalInfo.MainGameInfo.shotPeriod=true;
		
		// Firing raises the aim automatically, so the crosshair is visible for the shot.
		if(!GlobalInfo.MainGameInfo.aimFlag){
			OnAimPressed();
		}
		switch(GlobalInfo.MainGameInfo.currentWeaponType){
			case GlobalInfo.WeaponType.M4:
				break;
			case GlobalInfo.WeaponType.White_Eage:
				// White_Eage only arms the shot here. Its trail, sound and damage happen when the
				// trigger is released.
				return;
			default:
				break;
		}

		// Every listed mission does the same thing: it tells the character that firing started and
		// shows the standard trail and particle. A mission outside 0 to 5 shows nothing.
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				break;
			case 1:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				
				break;
			case 2:
			mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				break;
			case 3:
			mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				break;
			case 4:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				break;
			case 5:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				break;
			default:
				break;
		
		}
		
	}
	
	IEnumerator WhiteEagleDelay(){
		yield return new WaitForSeconds(1f);
		// One second after a White_Eage shot, its trail is hidden and the character is told that
		// the shot ended. That unblocks the next shot.
		eagleBulletTrail.SetActive(false);
		mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
		whilteEagleActionFlag=false;
	}
	void OnShotReleased(){
		// During an animation, the release is ignored entirely, including clearing shotPeriod.
		if(GlobalInfo.MainGameInfo.animActionFlag){
			return ;
		}

		GlobalInfo.MainGameInfo.shotPeriod=false;
		
		// A White_Eage shot is spent on release and damages what is aimed at. whilteEagleActionFlag
		// blocks further shots until WhiteEagleDelay clears it one second later.
		if(GlobalInfo.MainGameInfo.currentWeaponType== GlobalInfo.WeaponType.White_Eage){
			// Sitting or an empty magazine cancels the White_Eage shot without spending a round.
			if(GlobalInfo.MainGameInfo.currentBulletCount <=0 || GlobalInfo.MainGameInfo.sitFlag){
				return ;
			}
			if(whilteEagleActionFlag){
				return;
			}
			GlobalInfo.MainGameInfo.currentBulletCount--;
			// Damage uses the hit from the last center-screen raycast, so it lands on whatever the
			// crosshair was over at release.
			if(raycastFlag && (hitInfo.collider.CompareTag("AIPlayer")|| hitInfo.collider.CompareTag("Box"))){
				hitInfo.collider.gameObject.SendMessage("OnDamage", hitInfo.point, SendMessageOptions.DontRequireReceiver);
			}
			mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);
			eagleBulletTrail.SetActive(true);
			whilteEagleActionFlag=true;
			mainAudioSource.PlayOneShot(human_m16_singleShot);
			StartCoroutine(WhiteEagleDelay());
			return ;
		}
		
		// For other weapons, the release tells the character and hides whichever trail set belongs
		// to the weapon. Aoc has its own trail and particle.
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc ){
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}else{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				break;
			case 1:
				mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc ){
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}else{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				break;
			case 2:
			mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc ){
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}else{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				break;
			case 3:
			mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc ){
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}else{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				break;
			case 4:
			mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc ){
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}else{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				break;
			case 5:
			mainCharacter.SendMessage("OnCharacterShotReleased",SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType!= GlobalInfo.WeaponType.Aoc ){
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}else{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				break;
			default:
				break;
		}
	}
	
	public void OnJumpPressed(){
		// A jump is only accepted while moving forward, meaning a positive vertical axis.
		if(GlobalInfo.MainGameInfo.chVer_Speed <= 0){
			return ;
		}
	
		if(!jumpFlag){
			jumpFlag=true;
			StartCoroutine(JumpAction());
		}
	}

	
	IEnumerator JumpAction(){
		
		// horseJumpFlag stays set for both waits, two seconds in total, which is longer than the
		// rider's own lift.
		GlobalInfo.MainGameInfo.horseJumpFlag=true;
		mainHorsePlayer.SendMessage("OnJumpPressed",SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1f);
		// One second in, the rider's CharacterController is moved 2.3 units along this GameManager
		// object's up axis, in a single step.
		mainCharacter.GetComponent<CharacterController>().Move(transform.up*2.3f);
		yield return new WaitForSeconds(1f);
		GlobalInfo.MainGameInfo.horseJumpFlag=false;
		jumpFlag=false;
	}
	public void OnSitPressed(){
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag|| GlobalInfo.MainGameInfo.reloading){
			return;
		}
		// Sitting lowers the aim and ends any held shot before the character changes pose.
		if(GlobalInfo.MainGameInfo.aimFlag){
			OnAimPressed();
		}
		OnShotReleased();
		
	mainCharacter.SendMessage("OnCharacterSitPressed",SendMessageOptions.DontRequireReceiver);
	
	}
	
	public void OnReloadButtonPressed(){
		// A reload is refused while paused, during an animation, while holding fire, or when a
		// reload is already running.
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.reloading){
			return;
		}
		
		switch(GlobalInfo.MainGameInfo.currentWeaponType){
			case GlobalInfo.WeaponType.M4:
				
				// A full magazine returns early, with no sound and no reloading state. Each other
				// case refills to capacity at once, before the character's reload animation.
				if(GlobalInfo.MainGameInfo.currentBulletCount==30){
					return ;
				}else{
					GlobalInfo.MainGameInfo.currentBulletCount=30;
				}
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			case GlobalInfo.WeaponType.White_Eage:
				if(GlobalInfo.MainGameInfo.currentBulletCount==7){
					return ;
				}else{
					GlobalInfo.MainGameInfo.currentBulletCount=7;
				}
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			case GlobalInfo.WeaponType.Ak47:
				if(GlobalInfo.MainGameInfo.currentBulletCount==35){
					return ;
				}else{
					GlobalInfo.MainGameInfo.currentBulletCount=35;
				}
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			case GlobalInfo.WeaponType.Aoc:
			// For Aoc, the scope is lowered first, even when the magazine is already full and the
			// method returns.
			if(GlobalInfo.MainGameInfo.aimFlag){
				OnAimPressed();
			}
				if(GlobalInfo.MainGameInfo.currentBulletCount==30){
					return ;
				}else{
					GlobalInfo.MainGameInfo.currentBulletCount=30;
				}
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			default:
				return ;
		}
		// The character clears reloading a second later, or resume does. Until then, firing,
		// grenades, melee, sitting and switching are all blocked.
		GlobalInfo.MainGameInfo.reloading=true;
		mainCharacter.SendMessage("OnCharacterReload",SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnGrenadeThrow(){
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.sitFlag|| GlobalInfo.MainGameInfo.reloading){
			return;
		}
		// The count is pinned at 0, so a stray negative value reads as empty. Mission setup gives
		// 3 grenades.
		if(GlobalInfo.MainGameInfo.currentGrenadeCount <= 0){
			GlobalInfo.MainGameInfo.currentGrenadeCount=0;
			return ;
		}
		if(!GlobalInfo.MainGameInfo.aimFlag){
			OnAimPressed();
		}
			
		mainCharacter.SendMessage("OnCharacterGrenadeThrow",SendMessageOptions.DontRequireReceiver);
		
		// The grenade is taken from the count only after the character has been told to throw.
		GlobalInfo.MainGameInfo.currentGrenadeCount-=1;
	}
	
	public void OnMeleeAttacking(){
		// meleeAttackingFlag is not set here. Another component is expected to hold it during the
		// attack.
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.sitFlag|| GlobalInfo.MainGameInfo.reloading || GlobalInfo.MainGameInfo.meleeAttackingFlag){
			return;
		}
		if(!GlobalInfo.MainGameInfo.aimFlag){
			OnAimPressed();
		}
	
		// The melee sphere is centered 2.5 units up and 1 unit ahead of the character, with a
		// 5-unit radius.
		meleePos=mainCharacter.position+mainCharacter.up*2.5f+mainCharacter.forward*1f;
		findColliders=Physics.OverlapSphere(meleePos,5f);
		foreach(Collider hit in findColliders){
		 if (hit.CompareTag ("AIPlayer")) {
					hit.SendMessage ("OnMeleeAttacked", SendMessageOptions.DontRequireReceiver);
					mainAudioSource.PlayOneShot (human_meleeAttacking);
				// Only the first AIPlayer collider found is hit, and the hit sound plays only when
				// one is found. The character's attack animation is triggered either way.
				break;
			}
		}
		
		mainCharacter.SendMessage("OnCharacterMeleeAttacking",SendMessageOptions.DontRequireReceiver);
	}
	
	void CheckLevelObjectives(){
		// Victory is detected in two passes. One tick sets levelComplete once no targets remain.
		// The next tick, about a second later, sees it and runs this branch once.
		if(GlobalInfo.MainGameInfo.levelComplete&& !levelFinished && !GlobalInfo.MainGameInfo.levelFail){
			
			levelFinished=true;
			missionSuccess=true;
			blackPanel.SetActive(true);
			mainUIPanel.SetActive(false);
			
			myTouchController.gameObject.SetActive(false);
			// Pausing here stops input handling and the clock. Zeroing the movement axes stops the
			// rider and the running sound.
			GlobalInfo.MainGameInfo.pauseFlag=true;
			GlobalInfo.MainGameInfo.chHor_Speed=0f;
			GlobalInfo.MainGameInfo.chVer_Speed=0f;
			OnShotReleased();
			miniMap.SetActive(false);
			StartCoroutine(LevelCleared());
			mainAudioSource.PlayOneShot(levelSuccess);
		}else if(GlobalInfo.MainGameInfo.levelComplete && levelFinished){
			return ;
		}else{
			// Every listed mission uses the same rule: complete when its levelMembers entry has no
			// children. A mission outside 0 to 5 is never completed here.
			switch(GlobalInfo.MainGameInfo.currentMission){
				case 0:
					if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount==0){
						GlobalInfo.MainGameInfo.levelComplete=true;
					}
					break;
				case 1:
					if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount==0){
						GlobalInfo.MainGameInfo.levelComplete=true;
					}
					break;
				case 2:
					if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount==0){
						GlobalInfo.MainGameInfo.levelComplete=true;
					}
					break;
				case 3:
					if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount==0){
						GlobalInfo.MainGameInfo.levelComplete=true;
					}
					break;
				case 4:
					if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount==0){
						GlobalInfo.MainGameInfo.levelComplete=true;
					}
					break;
				case 5:
					if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount==0){
						GlobalInfo.MainGameInfo.levelComplete=true;
					}
					break;
				default:
					break;
			}
		}
	}
	
	public void OnObjectiveLabelActionFinished(){
		objectiveCompleteLabel.SetActive(false);
	}

	
	/// <summary>
	/// Switching toggles between M4 and White_Eage with full magazines. Any other weapon becomes
	/// M4. switchWeapon blocks repeats until the character has swapped the models.
	/// </summary>
	public void OnSwitchWeapon(){
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.reloading
			 || GlobalInfo.MainGameInfo.switchWeapon){
			return ;
		}
		
		GlobalInfo.MainGameInfo.switchWeapon=true;
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4){
			GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.White_Eage;
			GlobalInfo.MainGameInfo.currentBulletCount=7;
			// The character's Animator reads WeaponNumber: 1 for White_Eage and 0 for M4.
			mainCharacter.GetComponent<Animator>().SetFloat("WeaponNumber",1f);
		}else{
			GlobalInfo.MainGameInfo.currentWeaponType= GlobalInfo.WeaponType.M4;
			GlobalInfo.MainGameInfo.currentBulletCount=30;
			mainCharacter.GetComponent<Animator>().SetFloat("WeaponNumber",0f);
		}
	
		mainCharacter.SendMessage("ChangeWeapon",SendMessageOptions.DontRequireReceiver);
		mainCharacter.SendMessage("OnCharacterSwitchWeapon",SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator LevelCleared(){
		
		// The 3-second wait lets the success sound play under the black panel before the ad and
		// the result panel appear.
		yield return new WaitForSeconds(3f);
		
		ConsoliAds.Instance.ShowAd(3);
		mainAudioSource.volume=0f;
		// The mission is advanced here. The Next and Replay buttons rely on the already-advanced
		// value.
		GlobalInfo.MainGameInfo.currentMission++;
		
		// Clearing mission 4 or 5 takes this branch. It plays a 10-second final briefing, sets
		// currentMission back to 4 and shows the coming-soon panel instead of the clear panel.
		if(GlobalInfo.MainGameInfo.currentMission > 4){
			blackPanel.SetActive(false);
			finalActionCamera.SetActive(true);
			finalMissionBriefingObject.SetActive(true);
			yield return new WaitForSeconds(10f);
			GlobalInfo.MainGameInfo.currentMission=4;
			finalMission=true;
			comingSoonPanel.SetActive(true);
			comingSoonPanel.GetComponent<TweenAlpha>().PlayForward();
			backgroundPanel.SetActive(true);
			backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
			blackPanel.SetActive(false);
		}else{
			clearPanel.SetActive(true);
			clearPanel.GetComponent<TweenAlpha>().PlayForward();
			backgroundPanel.SetActive(true);
			backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
			blackPanel.SetActive(false);
		}
		
		// Keeps the game paused behind the result panels so that Update stays idle.
		GlobalInfo.MainGameInfo.pauseFlag=true;
	}

	void CheckLevelFailure(){
		
		// A level already won cannot fail, and a failed level is not checked again.
		if(GlobalInfo.MainGameInfo.levelComplete && levelFinished){
			return ;
		}
		if(GlobalInfo.MainGameInfo.levelFail){
			return ;
		}
		// Time runs out when 1 second or less remains, so the displayed clock may still read 1 or
		// 0 when the failure starts.
		if(GlobalInfo.MainGameInfo.gameTime <=1){
			mainAudioSource.volume=0;
			miniMap.SetActive(false);
			OnShotReleased();
			// The character's Animator is stopped so the rider freezes where it stands.
			if(mainCharacter.GetComponent<Animator>() != null){
				mainCharacter.GetComponent<Animator>().enabled=false;
			}
			GlobalInfo.MainGameInfo.levelFail=true;
			
			myTouchController.gameObject.SetActive(false);
			mainUIPanel.SetActive(false);
			level_Fails_no_Time.gameObject.SetActive(true);
			mainAudioSource.PlayOneShot(levelFailure);
			StartCoroutine( TimesUp());
			ConsoliAds.Instance.ShowAd(3);
		}else if(GlobalInfo.MainGameInfo.health <=0f){
			mainAudioSource.volume=0;
			miniMap.SetActive(false);
			OnShotReleased();
			if(mainCharacter.GetComponent<Animator>() != null){
				mainCharacter.GetComponent<Animator>().enabled=false;
			}
			GlobalInfo.MainGameInfo.levelFail=true;
			
			myTouchController.gameObject.SetActive(false);
			mainUIPanel.SetActive(false);
			level_Fails_no_Health.gameObject.SetActive(true);
			mainAudioSource.PlayOneShot(levelFailure);
			ConsoliAds.Instance.ShowAd(3);
			StartCoroutine( Death());
		}
	}
	
	IEnumerator TimesUp(){
		// Time-up pauses at once. The fail panel then fades in after 3 seconds.
		GlobalInfo.MainGameInfo.pauseFlag=true;
		yield return new WaitForSeconds(3f);
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();
	}
	
	IEnumerator Death(){
		// The character is hidden only if it has an Animator, the same test used before disabling
		// the Animator.
		if(mainCharacter.GetComponent<Animator>() != null){
			mainCharacter.gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(3f);
		GlobalInfo.MainGameInfo.pauseFlag=true;
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();
	}
	
	void OnGUI(){
		if(GlobalInfo.MainGameInfo.pauseFlag){
			return ;
		}
	}
	
	public void OnPauseButtonClicked(){
		// Pausing hides the HUD and touch input and fades in the pause panel. Update then keeps
		// the main audio silenced until resume.
		mainAudioSource.volume=0;
		miniMap.SetActive(false);
		GlobalInfo.MainGameInfo.pauseFlag=true;
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		pausePanel.SetActive(true);
		pausePanel.GetComponent<TweenAlpha>().PlayForward();
		ConsoliAds.Instance.ShowAd(2);
	}
	public void OnResumeButtonClicked(){
		buttonSoundObject.GetComponent<AudioSource>().Play();
		mainAudioSource.volume=1f;
		miniMap.SetActive(true);
		// Resuming clears animActionFlag and reloading. An interrupted animation or reload is
		// ended at once, so the controls are not left blocked.
		GlobalInfo.MainGameInfo.animActionFlag=false;
		GlobalInfo.MainGameInfo.reloading=false;
		pausePanel.GetComponent<TweenAlpha>().PlayReverse();
		backgroundPanel.GetComponent<TweenAlpha>().PlayReverse();
		StartCoroutine(OnResumeAction());
	}
	/// <summary>
	/// After the 0.5-second fade-out of the pause panel, play and input are restored.
	/// </summary>
	IEnumerator OnResumeAction(){
		yield return new WaitForSeconds(0.5f);
		GlobalInfo.MainGameInfo.pauseFlag=false;
		myTouchController.gameObject.SetActive(true);
		mainUIPanel.SetActive(true);
		pausePanel.SetActive(false);
		backgroundPanel.SetActive(false);
	}

	public void OnMainMenuButtonPressed(){
		buttonSoundObject.GetComponent<AudioSource>().Play();
		miniMap.SetActive(true);
		// The minimap object is turned on but all its children are hidden while the scene changes.
		foreach(Transform child in miniMap.transform){
			child.gameObject.SetActive(false);
		}
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		// Saves the highest mission reached. Because LevelCleared has already advanced
		// currentMission, a win records the next mission. GetInt returns 0 when no value is stored
		// yet.
		int savedMaxLevel=PlayerPrefs.GetInt("MaxLevels");
		if(GlobalInfo.MainGameInfo.currentMission>savedMaxLevel){
			PlayerPrefs.SetInt("MaxLevels",GlobalInfo.MainGameInfo.currentMission);
		}
		StartCoroutine(SceneRestart());
	}
	
	IEnumerator SceneRestart(){
		yield return new WaitForSeconds(1f);
		// Loads build scene index 1 after a one-second delay that lets the button sound play.
		Application.LoadLevel(1);
	}
	
	public void OnReplayButtonPressed(){
		buttonSoundObject.GetComponent<AudioSource>().Play();
		miniMap.SetActive(true);
		foreach(Transform child in miniMap.transform){
			child.gameObject.SetActive(false);
		}
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		int savedMaxLevel=PlayerPrefs.GetInt("MaxLevels");
		if(GlobalInfo.MainGameInfo.currentMission>savedMaxLevel){
			PlayerPrefs.SetInt("MaxLevels",GlobalInfo.MainGameInfo.currentMission);
		}
		// After a normal win, currentMission was advanced by LevelCleared, so it is stepped back
		// to replay the same mission. After the final mission it already sits at 4. After a
		// failure it was never advanced.
		if(missionSuccess){
			if(!finalMission){
				GlobalInfo.MainGameInfo.currentMission-=1;
				StartCoroutine(SceneMenu());
			}else{
				StartCoroutine(SceneMenu());
			}
		}else{
			StartCoroutine(SceneMenu());
		}
	}
	
	IEnumerator SceneMenu(){
		yield return new WaitForSeconds(1);
		// Loads build scene index 3 after a one-second delay that lets the button sound play.
		Application.LoadLevel(3);
	}
	
	/// <summary>
	/// Moves on with the currentMission value that LevelCleared already advanced, recording it as
	/// the highest level reached when it exceeds the saved one.
	/// </summary>
	public void OnNextLevelPressed(){
		buttonSoundObject.GetComponent<AudioSource>().Play();
		miniMap.SetActive(true);
		foreach(Transform child in miniMap.transform){
			child.gameObject.SetActive(false);
		}
		int savedMaxLevel=PlayerPrefs.GetInt("MaxLevels");
		if(GlobalInfo.MainGameInfo.currentMission>savedMaxLevel){
			PlayerPrefs.SetInt("MaxLevels",GlobalInfo.MainGameInfo.currentMission);
		}
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		StartCoroutine(SceneMenu());
	}
	public void OnFinishText(){
		typewriterEffect.SetActive(false);
	}
	
	/// <summary>
	/// Skipping repeats the end of MissionBriefing at once. skipFlag makes that coroutine exit
	/// after its 10.5-second wait without running the setup again.
	/// </summary>
	public void OnSkip(){
		typewriterEffect.SetActive(false);
		skipFlag=true;
		
		miniMap.SetActive(true);
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				
				mainCharacter.gameObject.SetActive(true);
				break;
			case 1:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				
				mainCharacter.gameObject.SetActive(true);
				break;
			case 2:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				
				mainCharacter.gameObject.SetActive(true);
				break;
			case 3:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 4:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 5:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled=true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled=true;
			
				mainCharacter.gameObject.SetActive(true);
				break;
		}
		
		actionCamera.SetActive(false);
		mainUIPanel.SetActive(true);
		myTouchController.gameObject.SetActive(true);
		GlobalInfo.MainGameInfo.pauseFlag=false;
		briefingFinishFlag=true;
		StopCoroutine(MissionBriefing());
		missionNumber.gameObject.SetActive(true);
		missionNumber.text="Mission "+(GlobalInfo.MainGameInfo.currentMission+1);
		GlobalInfo.MainGameInfo.aimFlag=true;
	}
	
	/// <summary>
	/// Hides the typewriter effect when the briefing text has finished; the briefing itself
	/// continues until its timer ends or it is skipped.
	/// </summary>
	public void OnMissionBriefTextFinished(){
		typewriterEffect.SetActive(false);
	}
}
