/*
 * Pools AudioSources on its own GameObject. Awake creates two music, four sfx and one voice
 * source. PlayClip picks the first idle source in the requested group, falling back to the group's
 * first source, resets its settings and plays the clip. Each toggle flips a preference, mutes or
 * unmutes the matching groups and notifies its listeners; the sound preference covers both sfx and
 * voice. The sources exist only after Awake has run.
 */
using System;
using UnityEngine;

namespace ZenraNia
{
    public class SoundKit : MonoBehaviour
    {
        public bool debugSoundKit;

        public Action<bool> onMusicPreferenceChanged;
        public Action<bool> onSoundPreferenceChanged;
        private AudioListener audioListener;

        /// <summary>
        /// The group sizes cap how many clips of each kind play at once. For example, a fifth
        /// overlapping sfx takes slot 0 and cuts off whatever is playing there.
        /// </summary>
        private readonly AudioSource[] musicChannels = new AudioSource[2];
        private readonly AudioSource[] sfxChannels = new AudioSource[4];
        private readonly AudioSource[] voiceChannels = new AudioSource[1];

        /// <summary>
        /// Both start true, so every group plays unmuted until a toggle.
        /// </summary>
        private bool actualSoundPreference = true;
        private bool actualMusicPreference = true;


        public AudioSource PlayClip(AudioClip soundClip, SoundKitChannel soundChannel)
        {
            var source = FindFreeAudioSource(soundChannel);
            return PlayClip(soundClip, source);
        }

        public AudioSource PlayClip(AudioClip soundClip)
        {
            var source = FindFreeAudioSource(SoundKitChannel.SFX_CHANNEL);
            return PlayClip(soundClip, source);
        }

        public AudioSource PlayClip(AudioClip soundClip, AudioSource source)
        {
            // Every setting is reset because pooled sources keep the previous caller's pitch, loop
            // and volume.
            source.pitch = 1f;
            source.clip = soundClip;
            source.loop = false;
            source.volume = 1f;

            // Calling Play on a busy source restarts it with the new clip, which is how the
            // fallback source is reused.
            source.Play();

            return source;
        }

        public void ToggleSoundPreference()
        {
            actualSoundPreference = !actualSoundPreference;

            // Mute states are applied before listeners run, so listeners see the change already in
            // effect.
            ApplyVolumeAsPreferenceChanged();

            if (onSoundPreferenceChanged != null)
            {
                onSoundPreferenceChanged(actualSoundPreference);

                // The listener log is written only when at least one listener exists, since it
                // sits inside the null check.
                if (debugSoundKit)
                {
                    var message = "<color=green>Sound Preference Event: Now is " + actualSoundPreference + "</color>\n";
                    message += "List of Delegates Listening:\n";
                    for (var i = 0; i < onSoundPreferenceChanged.GetInvocationList().Length; i++)
                    {
                        message += " ---> " + onSoundPreferenceChanged.GetInvocationList()[i].Target + "\n";
                    }

                    message += "End of Delegates List";

                    Debug.Log(message);
                }
            }
        }

        public void ToggleMusicPreference()
        {
            actualMusicPreference = !actualMusicPreference;

            ApplyVolumeAsPreferenceChanged();

            if (onMusicPreferenceChanged != null)
            {
                onMusicPreferenceChanged(actualMusicPreference);

                if (debugSoundKit)
                {
                    var message = "<color=green>Music Preference Event: Now is " + actualMusicPreference + "</color>\n";
                    message += "List of Delegates Listening:\n";
                    for (var i = 0; i < onMusicPreferenceChanged.GetInvocationList().Length; i++)
                    {
                        message += " ---> " + onMusicPreferenceChanged.GetInvocationList()[i].Target + "\n";
                    }

                    message += "End of Delegates List";

                    Debug.Log(message);
                }
            }
        }

        private void ApplyVolumeAsPreferenceChanged()
        {
            for (var i = 0; i < musicChannels.Length; i++)
            {
                // Muting is used instead of volume because PlayClip resets volume to 1, which
                // would undo a preference stored as volume.
                musicChannels[i].mute = actualMusicPreference == false;
            }

            for (var i = 0; i < sfxChannels.Length; i++)
            {
                sfxChannels[i].mute = actualSoundPreference == false;
            }

            for (var i = 0; i < voiceChannels.Length; i++)
            {
                voiceChannels[i].mute = actualSoundPreference == false;
            }
        }

        public bool GetSoundPreference()
        {
            return actualSoundPreference;
        }

        public bool GetMusicPreference()
        {
            return actualMusicPreference;
        }

        private AudioSource FindFreeAudioSource(SoundKitChannel soundChannel)
        {
            // Defaulting to sfx means any channel value outside the three cases plays on the sfx
            // group.
            var playerAudioChannels = sfxChannels;

            switch (soundChannel)
            {
                case SoundKitChannel.MUSIC_CHANNEL:
                    playerAudioChannels = musicChannels;
                    break;
                case SoundKitChannel.SFX_CHANNEL:
                    playerAudioChannels = sfxChannels;
                    break;
                case SoundKitChannel.VOICE_CHANNEL:
                    playerAudioChannels = voiceChannels;
                    break;
            }

            // If every source in the group is busy, the first one is returned and gets
            // interrupted.
            var source = playerAudioChannels[0];

            for (var i = 0; i < playerAudioChannels.Length; i++)
            {
                if (playerAudioChannels[i].isPlaying == false)
                {
                    source = playerAudioChannels[i];
                    break;
                }
            }

            return source;
        }

        public AudioSource CreateEmptyChannel()
        {
            var source = gameObject.AddComponent<AudioSource>();
            // Bypassing effects, listener effects and reverb zones keeps these sources unaffected
            // by any effect filters or reverb zones in the scene.
            source.bypassEffects = true;
            source.bypassListenerEffects = true;
            source.bypassReverbZones = true;
            source.playOnAwake = false;
            return source;
        }

        private void Awake()
        {
            audioListener = gameObject.AddComponent<AudioListener>();
            // Setting name on a component renames its GameObject, so the SoundKit object itself
            // becomes "AudioListener".
            audioListener.name = "AudioListener";

            for (var i = 0; i < musicChannels.Length; i++)
            {
                musicChannels[i] = CreateEmptyChannel();
            }

            for (var i = 0; i < sfxChannels.Length; i++)
            {
                sfxChannels[i] = CreateEmptyChannel();
            }

            for (var i = 0; i < voiceChannels.Length; i++)
            {
                voiceChannels[i] = CreateEmptyChannel();
            }
        }
    }
}
