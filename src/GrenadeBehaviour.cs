using UnityEngine;

public class GrenadeBehaviour : MonoBehaviour {

	public GameObject explosion;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter (Collision col) {
		// launch fire animation
		GlobalInfo.MainGameInfo.fireLaunchedFlag = true;

		// explosion effect
		Instantiate(explosion, col.contacts[0].point, Quaternion.identity);

		// search
		Collider[] hitEnemies = Physics.OverlapSphere(col.contacts[0].point, 10.0f);
		// Every collider within 10 units of the first contact point is checked, so an object with
		// several colliders is notified once per collider.
		foreach(Collider target in hitEnemies) {
			if(target.CompareTag("AIPlayer") || target.CompareTag("MainPlayer")) {
				// DontRequireReceiver lets tagged objects without a handler be skipped without an
				// error.
				target.SendMessage("OnGrenadeAttacked",SendMessageOptions.DontRequireReceiver);
			}
		}

		// prep destroy
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
}
