/// <summary>
/// The passive powers. Each name is the PlayerPrefs key that equips it (1 = equipped), so no name may repeat one of ACTIVE_POWER_UPS.
/// </summary>
public enum PASSIVE_POWER_UPS
{
    ENCHIRIDION,
    EXTENDED_POWER,
    EXTRA_AMMO,
    EXTRA_HEALTH,
    FAST_CHARGE,
    SCORE_BOOST
}
