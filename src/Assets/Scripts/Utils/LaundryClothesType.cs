/// <summary>
/// Laundry clothing kinds, numbered implicitly from 0 to 2.
/// </summary>
public enum LaundryClothesType : int
{
    DRESS, SOCKS, TSHIRT
}
