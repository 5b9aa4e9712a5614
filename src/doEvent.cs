/// <summary>
/// Each value except Nothing names a coroutine on easy.
/// </summary>
public enum doEvent
{
    Nothing,
    doatk,
    dodef,
    doboost,
    dobot,
}
