/// <summary>
/// Seed kinds, numbered implicitly from 0 to 3.
/// </summary>
public enum SeedType : int
{
    BEET, CARROT, LETTUCE, TURNIP
}
