/*
 * Keeps the game's saved options (sound, music, mute, run count, best score and player name) in
 * LocalSettings under fixed keys and mirrors the audio flags into SoundsProvider. Each getter
 * checks for a missing or empty stored value first: sound and music store a default of true, the
 * run count and best score store and return 0, and the player name returns an empty string without
 * storing anything. ApplySettings reads the saved audio flags back into SoundsProvider, so it is
 * meant to run before sounds are played.
 */
using System;
using CysaTix.XNAEngine.LocalStorage;
using CysaTix.XNAEngine.Sounds;

namespace CysaTix.CrazyOwl
{
    public class Settings
    {
        public static bool IsSoundEnabled
        {
            get
            {
                // A missing value is written through the setter, so the first read both saves true
                // and turns the SoundsProvider flag on before the stored text is parsed.
                if (String.IsNullOrEmpty(LocalSettings.GetValue("IsSoundEnabled")))
                {
                    IsSoundEnabled = true;//first time load default of sound enabled
                }
                // Boolean.Parse throws on stored text that is not a boolean, so only values
                // written by the setter are expected under this key.
                return Boolean.Parse(LocalSettings.GetValue("IsSoundEnabled"));
            }
            set {
                LocalSettings.SetValue("IsSoundEnabled", value);
                SoundsProvider.IsSoundEnabled = value;
            }
        }
        public static bool IsMusicEnabled
        {
            get
            {
                if (String.IsNullOrEmpty(LocalSettings.GetValue("IsMusicEnabled")))
                {
                    IsMusicEnabled = true;//firt time load default of music enabled
                }
                return Boolean.Parse(LocalSettings.GetValue("IsMusicEnabled"));
            }
            set
            {
                LocalSettings.SetValue("IsMusicEnabled", value);
                SoundsProvider.IsMusicEnabled = value;
            }
        }

        public static bool IsMuted
        {
            get
            {

                // Unlike sound and music, no default is written here: with nothing saved, the
                // getter returns whatever SoundsProvider.IsMuted already holds.
                if (!String.IsNullOrEmpty(LocalSettings.GetValue("IsMuted")))
                {
                    SoundsProvider.IsMuted = Boolean.Parse(LocalSettings.GetValue("IsMuted"));
                }
                return SoundsProvider.IsMuted;
            }
            set
            {
                LocalSettings.SetValue("IsMuted", value);
                SoundsProvider.IsMuted = value;
            }
        }

        /// <summary>
        /// Reading each getter can also write its default, so on a first run this call saves sound
        /// and music as enabled.
        /// </summary>
        public static void ApplySettings()
        {
            SoundsProvider.IsSoundEnabled = IsSoundEnabled;
            SoundsProvider.IsMusicEnabled = IsMusicEnabled;
            SoundsProvider.IsMuted = IsMuted;
        }

        public static int NumOfRuns
        {
            get
            {
                // The default is saved on first read, so later reads take the parse path;
                // Int32.Parse throws on non-numeric stored text.
                if (String.IsNullOrEmpty(LocalSettings.GetValue("NumOfRuns")))
                {
                    LocalSettings.SetValue("NumOfRuns", DefaultNumOfRuns);
                    return DefaultNumOfRuns;
                }
                return Int32.Parse(LocalSettings.GetValue("NumOfRuns"));
            }
            set
            {
                LocalSettings.SetValue("NumOfRuns", value);
            }
        }

        public static int Best
        {
            get
            {
                if (String.IsNullOrEmpty(LocalSettings.GetValue("Best")))
                {
                    LocalSettings.SetValue("Best", DefaultBest);
                    return DefaultBest;
                }
                return Int32.Parse(LocalSettings.GetValue("Best"));
            }
            set
            {
                LocalSettings.SetValue("Best", value);
            }
        }

        /// <summary>
        /// A missing name gives an empty string but is not saved, unlike the numeric settings.
        /// </summary>
        public static string PlayerName {
            get{
                if (String.IsNullOrEmpty(LocalSettings.GetValue("PlayerName")))
                {
                    return "";
                }
                else
                {
                    return LocalSettings.GetValue("PlayerName");
                }
            }
            set { 
                LocalSettings.SetValue("PlayerName",value);
            }
        }

        public const int DefaultNumOfRuns = 0;
        public const int DefaultBest = 0;
    }
}
