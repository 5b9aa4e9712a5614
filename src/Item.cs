/// <summary>
/// The card of invo; the card prefab carries Item, which is a DropUI3d.
/// </summary>
public class Item : DropUI3d { }
