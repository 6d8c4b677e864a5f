/// <summary>
/// Inventory slots FireBullet, IceBullet and Potion, numbered 0 to 2.
/// </summary>
public enum InventorySlotName
{
    FireBullet,
    IceBullet,
    Potion
}
