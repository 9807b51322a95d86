/// <summary>
/// The active powers. Each name is the PlayerPrefs key that equips it (1 = equipped), so no name may repeat one of PASSIVE_POWER_UPS.
/// </summary>
public enum ACTIVE_POWER_UPS
{
    AIRSTRIKE,
    ICE_THROWING_STARS,
    TIME_MACHINE,
    SHIELD,
    FINN_INTERCEPT,
    SWORD
}
