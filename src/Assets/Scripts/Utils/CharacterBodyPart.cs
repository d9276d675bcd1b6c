/// <summary>
/// Body parts, with NONE as the default zero value.
/// </summary>
public enum CharacterBodyPart : int
{
  NONE,
  LEFTARM,
  RIGHTARM,
  HEAD,
  BODY
}
