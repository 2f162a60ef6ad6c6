/*
 * Moves a horse or cart forward or backward each frame according to the sign of the shared
 * GlobalInfo.MainGameInfo.chVer_Speed, and drives its Animator to match. Short raycasts from the
 * frontRay and backRay transforms stop movement when something is within 3 units. An obstacle
 * ahead or in contact sets the shared health to -1, unless horseJumpFlag is set, in which case the
 * obstacle is removed. When isCart is set, every cartWheel transform spins with the motion.
 */
using UnityEngine;

public class MainHorseBehaviour : MonoBehaviour
{
    public float horseSpeed=5;
    Animator animator;

    public Transform frontRay;
    public Transform backRay;
    public bool isCart;

    public Transform[] cartWheel;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
        // While paused, nothing moves and the animator is left as it was.
        if (GlobalInfo.MainGameInfo.pauseFlag)
            return;
        RaycastHit fHit;
        
        // Only the sign of chVer_Speed is read, not its size.
        if (GlobalInfo.MainGameInfo.chVer_Speed > 0)
        {
            if (isCart)
            {
                foreach (Transform wheel in cartWheel)
                {
                    wheel.RotateAroundLocal(Vector3.up, Time.deltaTime *5);
                }
            }

            // Any hit within 3 units ahead skips this frame's forward translation.
            if (Physics.Raycast(frontRay.position, frontRay.forward, out fHit, 3))
            {
               
                if (fHit.collider.CompareTag("Wall"))
                {
                    animator.SetBool("WalkFlag",true);
                    animator.speed = 1;
                }
                if (fHit.collider.CompareTag("Obstacle"))
                {
                    // Removing the collider at once stops it blocking the ray next frame, and the
                    // object itself is destroyed 3 seconds later.
                    if (GlobalInfo.MainGameInfo.horseJumpFlag)
                    {
                        
                        Destroy(fHit.collider);
                        Destroy(fHit.collider.gameObject,3);
                    }
                    else
                    {
                        GlobalInfo.MainGameInfo.health = -1;
                    }
                }
            }
            else
            {
                if (isCart)
                {
                    foreach (Transform wheel in cartWheel)
                    {
                        wheel.RotateAroundLocal(Vector3.up, Time.deltaTime * 5);
                    }
                }
                animator.SetBool("WalkFlag", true);
                animator.speed = 1;
                // With horseSpeed 5 this covers 5 units per second along the facing direction.
                transform.Translate(transform.forward * Time.deltaTime * horseSpeed, Space.World);
            }
            
        }
        else if (GlobalInfo.MainGameInfo.chVer_Speed < 0)
        {
            RaycastHit backHit;
            if (Physics.Raycast(backRay.position, -backRay.forward, out backHit, 3))
            {
                if (backHit.collider.CompareTag("Wall"))
                {
                    animator.SetBool("WalkFlag", true);
                    animator.speed = 1;
                }

            }
            else
            {
                animator.SetBool("WalkFlag", true);
                animator.speed = 1;
                // Reverse runs at half speed, so 2.5 units per second when horseSpeed is 5.
                transform.Translate(-0.5f*transform.forward * Time.deltaTime * horseSpeed, Space.World);
                if (isCart)
                {
                    foreach (Transform wheel in cartWheel)
                    {
                        wheel.RotateAroundLocal(Vector3.up,  -Time.deltaTime * 5);
                    }
                }
            }
        }
        else
        {
            
            animator.SetBool("WalkFlag", false);
            animator.speed = 1;

        }
           
    }
    public void OnJumpPressed()
    {
        print("Jump Animator Triggered");
        // horseJumpFlag, read in Update, is separate shared state and is not set here.
        animator.SetTrigger("JumpFlag");

    }

    void OnCollisionEnter(Collision col)
    {
        print("aaa");
        // A physical hit with an obstacle also sets health to -1, even when the forward ray missed
        // it.
        if (col.collider.CompareTag("Obstacle"))
        {
            GlobalInfo.MainGameInfo.health = -1;
        }
    }

  
}    
