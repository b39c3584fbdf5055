using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace CysaTix.XNAEngine.Sounds
{
    /// <summary>
    /// Loads the registered sounds (Sounds/{name}.wav) and songs (Songs/{name}.ogg) under the
    /// content folder, one a step, and plays them under the sound, music and mute switches.
    /// </summary>
    public static class SoundsProvider
    {
        private static Dictionary<string, SoundEffect> _sounds = new Dictionary<string, SoundEffect>();
        private static Dictionary<string, Song> _songs = new Dictionary<string, Song>();

        public static bool IsSoundEnabled { get; set; }
        public static bool IsMusicEnabled { get; set; }
        public static bool IsMuted { get; set; }

        public static bool IsLoaded
        {
            get { return _sounds.Values.All(f => f != null) && _songs.Values.All(f => f != null); }
        }

        public static void AddSound(string name)
        {
            _sounds[name] = null;
        }

        public static void AddSong(string name)
        {
            _songs[name] = null;
        }

        public static void LoadStep(ContentManager contentManager)
        {
            // All sounds load before any song, one file per call.
            string sound = _sounds.Keys.FirstOrDefault(f => _sounds[f] == null);
            if (sound != null)
            {
                using (var stream = TitleContainer.OpenStream(Path.Combine(contentManager.RootDirectory, "Sounds", sound + ".wav")))
                    _sounds[sound] = SoundEffect.FromStream(stream);
                return;
            }
            string song = _songs.Keys.FirstOrDefault(f => _songs[f] == null);
            if (song != null)
                _songs[song] = Song.FromUri(song, new Uri(
                    Path.Combine(AppContext.BaseDirectory, contentManager.RootDirectory, "Songs", song + ".ogg"), UriKind.Relative));
        }

        public static void PlaySound(string name)
        {
            // A name never registered throws; one registered but not yet loaded is null here.
            if (IsSoundEnabled && !IsMuted)
                _sounds[name].Play();
        }

        /// <summary>
        /// Plays the sounds one after another, each when the one before has ended.
        /// </summary>
        public static void PlaySounds(List<string> names)
        {
            // Runs on the thread pool, and the caller does not wait for it. Each wait lasts the
            // sound's full Duration even when sound is off or muted, so the timing stays the same.
            Task.Run(async () =>
            {
                foreach (var name in names)
                {
                    PlaySound(name);
                    // A name never registered throws inside the task, where the caller does not
                    // see it.
                    await Task.Delay(_sounds[name].Duration);
                }
            });
        }

        public static void PlaySong(string name)
        {
            if (IsMusicEnabled && !IsMuted)
            {
                // The song repeats until it is paused or another one is played.
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(_songs[name]);
            }
        }

        public static void PauseSong()
        {
            // Pausing ignores the switches; resuming follows them.
            MediaPlayer.Pause();
        }

        public static void ResumeSong()
        {
            if (IsMusicEnabled && !IsMuted)
                MediaPlayer.Resume();
        }
    }
}
