/// <summary>
/// The role whose stat GameManager.Calcul returns.
/// </summary>
public enum cc
{
    Player_life,
    Player_dmg,
    Bot_life,
    Bot_atk,
    Boss_Life,
    Boss_atk,
}
