/// <summary>
/// Outfit variants, numbered implicitly from 0 to 8 in declared order.
/// </summary>
public enum OutfitType : int
{
  DRESS1,
  DRESS2,
  PIJAMA1,
  PIJAMA2,
  SHIRT1,
  SHIRT2,
  DIAPER1,
  DIAPER2,
  DIAPER3
}
