/*
 * Sound channels, and CharacterSelectionDetector plays its drop sound on SFX_CHANNEL.
 */
namespace ZenraNia
{
  public enum SoundKitChannel
  {
    MUSIC_CHANNEL,
    SFX_CHANNEL,
    VOICE_CHANNEL
  }
}
