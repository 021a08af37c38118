using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Job 15: sound effects, music, random ambient clips, fades and delayed sounds.</summary>
    public class AudioTests : GameTest
    {
        Root root;

        void Services()
        {
            Driver.Build(() => root = Example.Services.Build());
            Driver.Step();
        }

        /// <summary>Times at which the player started a clip, over the given seconds.</summary>
        static List<float> Starts(AudioSource player, float seconds)
        {
            List<float> starts = new List<float>();
            // Seeding from the current state keeps a clip that is already playing from counting as
            // a start, so only false-to-true edges after a step are recorded.
            bool was = player.isPlaying;
            // At one step per 1/60 s, 120 seconds is 7200 steps.
            for (int f = 0; f < seconds * 60; f++)
            {
                Driver.Step();
                if (player.isPlaying && !was)
                    starts.Add(Time.time);
                was = player.isPlaying;
            }
            return starts;
        }

        [Fact]
        public void Job15_MusicSfxAndAmbientPlaySwapAndStop()
        {
            Services();
            MusicController music = root.musicPlayer;
            root.notifier.notify("Hello");
            Driver.Step();
            // One step after notify, the alert player must hold a one-shot named notifAlert.
            Assert.Equal("notifAlert", music.alertSounds.OneShots[0].name);
            AudioClip a = Clip("a", 60f), b = Clip("b", 60f);
            music.changeMusic(a);
            music.changeMusic(b);
            // Only the last change counts: the clip must be b, and it must be playing.
            Assert.True(music.backgroundMusic.clip == b && music.backgroundMusic.isPlaying);
            music.randomBG.begin(0);
            // After begin(0), two minutes of sampling must show at least two starts.
            Assert.True(Starts(music.randomBG.player, 120f).Count >= 2);
            music.stopAllSounds();
            // Once stopAllSounds has run, the randomiser's play flag must be off, and a further
            // minute must show no new start.
            Assert.False(music.backgroundMusic.isPlaying || music.randomBG.play);
            Assert.Empty(Starts(music.randomBG.player, 60f));

            AudioController sfx = root.audioController;
            sfx.playSfx(a);
            sfx.changeMusic(a);
            sfx.changeMusic(b);
            Assert.True(sfx.sfxPlayer.OneShots[0] == a && sfx.bgMusicPlayer.clip == b && sfx.bgMusicPlayer.isPlaying);
            sfx.stopMusic();
            Assert.False(sfx.bgMusicPlayer.isPlaying);
        }

        [Fact]
        public void Randomiser_PlaysLimitPlusOneClips_WithWaitsInInterval()
        {
            Services();
            Audio_Randomiser random = root.musicPlayer.randomBG;
            random.interval = 2f;
            random.begin(2);
            List<float> starts = Starts(random.player, 40f);
            // Starts sees only edges after sampling begins, so 0 goes in front as the first start,
            // and the limit of 2 plus one gives the 3 starts expected.
            starts.Insert(0, 0f);
            Assert.Equal(3, starts.Count);
            for (int i = 1; i < starts.Count; i++)
                Assert.InRange(starts[i] - starts[i - 1], 5f + 2f - 0.02f, 5f + 3f + 0.02f);
            Assert.False(random.play);
        }

        [Fact]
        public void AudioSourceBridge_FadesInAndOut_RestoresVolume()
        {
            AudioSourceBridge bridge = Make<AudioSourceBridge>("Radio");
            AudioSource source = bridge.gameObject.AddComponent<AudioSource>();
            source.volume = 0.8f;
            bridge.Play(Clip("song", 60f), true, 1f);
            Driver.Step();
            // One step into the 1 s fade-in, the volume must still be under 0.1, far below the 0.8
            // that was set.
            Assert.True(source.isPlaying && source.volume < 0.1f);
            Driver.Run(1.2f);
            // After 1.2 s the fade-in is over, so the volume must be back at 0.8 to 4 decimal
            // places.
            Assert.Equal(0.8f, source.volume, 4);
            bridge.Stop(0.5f);
            Driver.Run(0.25f);
            // A quarter second into the 0.5 s fade-out, the volume must lie between the ends.
            Assert.InRange(source.volume, 0.1f, 0.7f);
            Driver.Run(0.5f);
            Assert.False(source.isPlaying);
            // When the fade-out ends, playback stops and the volume returns to 0.8, ready for the
            // next play.
            Assert.Equal(0.8f, source.volume, 4);
            bridge.Stop(0.5f);
            Driver.Run(0.25f);
            // Playing again in the middle of a fade-out must still end at the full 0.8.
            bridge.Play(Clip("song", 60f), true, 1f);
            Driver.Run(1.2f);
            Assert.Equal(0.8f, source.volume, 4);
        }

        [Fact]
        public void Sounds_PlayOneRandomClipAfterItsDelayThroughSound()
        {
            AudioSource source = Make<AudioSource>("Source");
            Sounds sounds = new Sounds { source = source };
            AudioClip x = Clip("x"), y = Clip("y");
            sounds.soundClips.Add(new Sounds.SoundClip { soundClip = x, delay = 0.5f });
            sounds.soundClips.Add(new Sounds.SoundClip { soundClip = y, delay = 1f });
            sounds.PlaySound();
            // PlaySound must leave a Sound instance in place to carry the delayed clip.
            Assert.NotNull(Sound.instance);
            Driver.Run(0.45f);
            Assert.Empty(source.OneShots);
            // With delays of 0.5 and 1 s, nothing has played at 0.45 s. By 1.05 s exactly one
            // clip, x or y, must have played.
            Driver.Run(0.6f);
            AudioClip played = Assert.Single(source.OneShots);
            Assert.True(played == x || played == y);
        }
    }
}
