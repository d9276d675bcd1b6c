public enum StyleType
{
    Haircut,
    HairColor,
    Beard
}
