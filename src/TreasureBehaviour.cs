using UnityEngine;
using GlobalInfo;

public class TreasureBehaviour : MonoBehaviour
{
    public GameObject particle;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each treasure pays 50 once. Destroying itself stops it paying again, while the particle
    /// stays in the scene.
    /// </summary>
    public void OnDamage()
    {
        GameObject.Instantiate(particle, transform.position, transform.rotation);

        MainGameInfo.score += 50;
        Destroy(gameObject);
    }
}
