/// <summary>
/// Drink kinds, with NONE = 0 as the default value.
/// </summary>
public enum DrinkTypes : int
{
  NONE=0,
  WATER=1,
  JUICE=2,
  TEA=3
}
