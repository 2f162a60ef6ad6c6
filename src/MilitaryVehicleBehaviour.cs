using UnityEngine;
using GlobalInfo;

public class MilitaryVehicleBehaviour : MonoBehaviour
{
    private bool    destroyed;
    public Transform explosion;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Once detached, the vehicle stays where it is when its old parent moves.
    /// </summary>
    public void OnGrenadeAttacked()
    {
        destroyed = true;

        explosion.gameObject.SetActive(true);

        transform.parent = null;
    }
}
