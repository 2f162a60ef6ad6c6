using UnityEngine;
using System.Collections;
using GlobalInfo;

/// <summary>
/// An enemy (tag AIPlayer). Shots, grenades and melee take its health; at none it adds to the kill
/// count once and leaves the scene. While the game runs it shoots at the player once a second.
/// </summary>
public class AIPlayerBehaviour : MonoBehaviour
{
    public Transform player;

    private float health = 100.0f;
    private bool  dead;

    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (!MainGameInfo.pauseFlag)
            {
                player.SendMessage("OnDamage", MainGameInfo.ak_Health_Damage, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// A shot takes the damage of the weapon in hand.
    /// </summary>
    void OnDamage(Vector3 pt)
    {
        switch (MainGameInfo.currentWeaponType)
        {
            case WeaponType.M4:
                TakeDamage(MainGameInfo.m4_Health_Damage);
                break;
            case WeaponType.White_Eage:
                TakeDamage(MainGameInfo.white_Health_Damage);
                break;
            case WeaponType.Ak47:
                TakeDamage(MainGameInfo.ak_Health_Damage);
                break;
        }
    }

    void OnGrenadeAttacked()
    {
        TakeDamage(MainGameInfo.grenade_Health_Damage);
    }

    // A melee attack counts as one hit
    void OnMeleeAttacked()
    {
        OnDamage(transform.position);
    }

    void TakeDamage(float val)
    {
        // A dead enemy stays in the scene until the end of the frame, so later hits are ignored
        if (dead) return;

        health -= val;
        if (health <= 0)
        {
            dead = true;
            MainGameInfo.killedNumber++;
            Destroy(gameObject);
        }
    }
}
