/// <summary>
/// Character animation states, numbered explicitly from 0 to 7.
/// </summary>
public enum CharacterAnimation : int
{
  IDLE=0,
  EATING=1,
  SURPRISE=2,
  WALK=3,
  SIT_DOWN=4,
  ON_TRICYCLE=5,
  SLEEP=6,
  DRESS=7
}
