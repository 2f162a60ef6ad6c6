using UnityEngine;

namespace GlobalInfo
{
    /// <summary>
    /// Shared state read and written by every scene. The fields are static, so they outlive scene
    /// loads. LoadingBehaviour.Reset puts the per-level values back before each mission.
    /// </summary>
    public static class MainGameInfo
    {
        /// <summary>
        /// soundFlag sets AudioListener.volume in the main menu. It is not saved, so it is true
        /// again on every app start.
        /// </summary>
        public static bool soundFlag = true, musicFlag = true, leadboltFlag;

        /// <summary>
        /// health starts at 100. PlayerBehaviour shows the main blood overlay below 50 and ignores
        /// further hits once it drops below 0.
        /// </summary>
        public static float chHor_Speed,    // Horizontal speed of player's character
                            chVer_Speed,    // Virticlal speed of player's character
                            scrHor_Speed,   // Horizontal speed of screen
                            scrVer_Speed,   // Vertical speed of screen
                            m4_vertAngle,   // Vertical angle of M4 shot
                            whiteEagle_vertAngle,   // Vertical angle of White Eagle shot
                            gameTime,       // Ingame time value
                            distanceToTarget,   // Distance to Sheriff Helicopter
                            health = 100.0f;   // health of player's character

        public static bool fireLaunchedFlag,    // Flag if user is lanched fire action or not
                           pauseFlag,           // Flag to notice a game is paused or not
                           aimFlag,             // Flag to notice user is taking aim to the target
                           shotPeriod,          // Flag to notice user is shooting
                           sitFlag,             // Flag to notice player's character is sitting or not
                           reloading,           // Flag to notice player's character is reloading
                           clearEnemies,        // Flag to notice there is no enemies left
                           vehicleExplosionFlag,// Flag to notice vehicle is exploded
                           meleeAttackingFlag,  // Flag to notice character is attacking to weapon
                           animActionFlag,      // Flag to notice character is playing level animation
                           levelComplete,       // Flag to notice level is completed
                           levelFail,           // Flag to notice level is failed
                           switchWeapon,        // Flag to change weapon
                           aimReady,            // Flag to notice aim is char is ready
                           specialCam,          // Flag to notice it's special camera
                           autoAim,             // Flag to set auto aim helicopter enemy
                           readyToShot;         // Flag to notice ready to shot otherwise disable crashing shotEffect

        public static Vector2 crossHair_Pos;    // Position of cross haid

        /// <summary>
        /// currentMission is zero-based: 0 to 5 for missions 1 to 6. PlayerBehaviour.OnDamage uses
        /// it to pick the damage taken per hit.
        /// </summary>
        public static int bulletCounter,        // Counter value to count remain bullet
                          grenadeCount,         // Counter value to count remain gernade
                          currentBulletCount,   // Counter value to count current remain bullet
                          currentGrenadeCount,  // Counter value to count current remain gernade
                          currentMission,       // Current Mission Number
                          maxLevelIndex,        // Previous max level
                          killedNumber,        // Total number of killed off enemies
                          score,               // Game score
                          destroyedVehicleCount = 0;   // The number of destroyed vehicle
    
        /// <summary>
        /// Grenades are pushed toward targetPos. aimedPos is the point that the vertical aim angle
        /// is measured against.
        /// </summary>
        public static Vector3 targetPos,    // Position of target
                              aimedPos;     // Position of aimeditem

        // Weapon-related attributes
        public static WeaponType currentWeaponType; // type of weapon
        /// <summary>
        /// Static so they can change during a mission. LoadingBehaviour.Reset sets the m4, white
        /// and grenade values back to these starting numbers.
        /// </summary>
        public static float m4_Health_Damage = 3f,
                            ak_Health_Damage = 2.5f,
                            white_Health_Damage = 10f,
                            grenade_Health_Damage = 100f;

        public static bool isInTrigger,     // Flag to detect char is in trigger point
                           horseJumpFlag;   // Flag to notice horse is jump off
    }
}
