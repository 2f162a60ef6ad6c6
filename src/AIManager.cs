/*
 * Each frame, reads the shared kill count and activates the assigned phase objects whose
 * thresholds it has passed, one threshold per five kills; unassigned fields are skipped.
 */
using UnityEngine;


public class AIManager : MonoBehaviour
{
    public Transform phase_2;

    public Transform phase_3;

    public Transform phase_4;

    public Transform phase_5;

    public Transform phase_6;

    public Transform phase_7;

    public Transform phase_8;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        // The test is strictly greater, so phase_2 appears at the fifth kill; at 12 kills the
        // first two checks pass, activating phase_2 and phase_3.
        if( (GlobalInfo.MainGameInfo.killedNumber > 4 )&& (phase_2 != null))
        {
            // This script only ever activates, so the call repeats every frame while the count
            // qualifies.
            phase_2.gameObject.SetActive(true);
        }

        if ((GlobalInfo.MainGameInfo.killedNumber > 9) && (phase_3 != null))
        {
            phase_3.gameObject.SetActive(true);
        }

        if ((GlobalInfo.MainGameInfo.killedNumber > 14) && (phase_4 != null))
        {
            phase_4.gameObject.SetActive(true);
        }

        if ((GlobalInfo.MainGameInfo.killedNumber > 19) && (phase_5 != null))
        {
            phase_5.gameObject.SetActive(true);
        }


        // This wave starts at 25 kills.
        if ((GlobalInfo.MainGameInfo.killedNumber > 24) && (phase_6 != null))
        {
            phase_6.gameObject.SetActive(true);
        }

        if ((GlobalInfo.MainGameInfo.killedNumber > 29) && (phase_7 != null))
        {
            phase_7.gameObject.SetActive(true);
        }
        // The last threshold; phase_8 appears at 35 kills.
        if ((GlobalInfo.MainGameInfo.killedNumber > 34) && (phase_8 != null))
        {
            phase_8.gameObject.SetActive(true);
        }
    }
}
