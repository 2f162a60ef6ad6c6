using UnityEngine;

public class ItemPhaseBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Removes the whole group once fewer than four child items remain.
	    if(transform.childCount < 4)
        {
            Destroy(gameObject);

        }
	}
}
