using UnityEngine;

public class BarrelBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnGrenadeAttacked() {
		OnDamage(transform.position);
	}

	public void OnDamage(float val) {
		OnDamage(transform.position);
	}

	/// <summary>
	/// Every damage path ends here and the point is ignored. The barrel must have a parent
	/// transform.
	/// </summary>
	public void OnDamage(Vector3 pt) {
		transform.parent.SendMessage("OnExplosion",SendMessageOptions.DontRequireReceiver);
	}
}
