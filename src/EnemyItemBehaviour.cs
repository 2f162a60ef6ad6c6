using UnityEngine;

public class EnemyItemBehaviour : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Adds 50 to the score, then removes this item from the scene.
    /// </summary>
    public void OnDamage()
    {
        GlobalInfo.MainGameInfo.score += 50;
        Destroy(gameObject);

    }
}
