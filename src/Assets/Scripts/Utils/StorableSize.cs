/// <summary>
/// Storable sizes, running from NULL = 0 up to EXTRA_LARGE = 4.
/// </summary>
public enum StorableSize : int
{
  NULL,
  SMALL,
  MEDIUM,
  BIG,
  EXTRA_LARGE
}
