namespace GlobalInfo
{
    /// <summary>
    /// The weapons the character can hold. MainGameInfo.currentWeaponType starts each mission as M4.
    /// </summary>
    public enum WeaponType
    {
        M4,
        White_Eage,
        Ak47,
        Aoc,
        Grenade,
        RPG,
        Gattling
    }
}
