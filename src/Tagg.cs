/// <summary>
/// Value names are used as tags, so each must match a tag of the project.
/// </summary>
public enum Tagg
{
    Untagged,
    Player,
    GameController,
    Respawn,
    Finish,
    Fast,
    bonus,
    Loot,
    Work,
    Skill,
    Enemy,
    Special,
}
