using UnityEngine;
using GlobalInfo;

public class SplashBehaviour : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Score is reset only here, at app start, so it builds up across missions.
        MainGameInfo.score = 0;

        Application.LoadLevel(1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
