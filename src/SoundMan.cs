/*
 * Manages game audio: it loads sound effects listed in an XML file as groups of numbered variants,
 * and it plays music through an XACT engine. LoadSounds must run first, because every other member
 * reads the dictionaries and song objects it fills. Effects are played by name with left-right
 * panning from a screen X, or by their index in the dictionary. Volumes are kept as steps from 0
 * to 10 and divided by 10 before being applied to the music category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;
using System.Globalization;

namespace ChesterClean
{
    public class SoundMan
    {
        /// <summary>
        /// Channel for PlaySound; Menu is the sound-effect channel used by menus and pop-ups.
        /// </summary>
        public static class Sound
        {
            public const int Menu = 2;
        }

        private static Dictionary<string, SoundFX> sounds = new Dictionary<string, SoundFX>();
        /// <summary>
        /// Maps a cue name to all of its recorded variants; playback picks one at random each time.
        /// </summary>
        private static Dictionary<string, SoundFX[]> soundsVariant = new Dictionary<string, SoundFX[]>();
        private static AudioEngine aeSongs;
        private static WaveBank wbSongs;
        private static SoundBank sbSongs;
        private static AudioCategory acSongs;
        public static float fPitchMod = 0;
        /// <summary>
        /// Effect volume step from 0 to 10, passed as is to SoundFX.Play.
        /// </summary>
        public static int fSoundVolume = 6;
        public static int fMusicVolume = 6;
        public static bool bLaserVisible = false;
        public static bool bLaserPlaying = false;
        
        /// <summary>
        /// Starts or stops the looping laser only when the visible flag and the playing flag
        /// disagree, so calling it every frame doesn't restart the sound.
        /// </summary>
        public static void UpdateLaser()
        {
            if (!bLaserVisible && bLaserPlaying)
            {
                StopSound("sound_laser");
                bLaserPlaying = false;
            }
            else
                if (bLaserVisible && !bLaserPlaying)
                {
                    PlaySound(1, "sound_laser");
                    bLaserPlaying = true;
                }
        }

        public static void LoadSounds(ContentManager Content)
        {
            XDocument xSoundDoc = XDocument.Load("Content/Sound/SoundData.xml");
            var sounds = from sound in xSoundDoc.Descendants("Sound")
                         select new
                         {
                             cue = sound.Element("Cue").Value,
                             file = sound.Element("File").Value,
                             versions = sound.Element("Versions").Value,
                             pitch = sound.Element("Pitch").Value,
                             volume = sound.Element("Volume").Value,
                             limit = sound.Element("Limit").Value
                         };

            string strSoundName;
            int ii, versions;
            SoundFX[] sTemp;
            foreach (var sound in sounds)
            {
                // An empty Cue element makes the file name the lookup key.
                if (sound.cue.Equals(""))
                    strSoundName = sound.file;
                else
                    strSoundName = sound.cue;
                ii = 0;
                // A group with Versions 3 and File "hit" loads "hit1", "hit2" and "hit3"; a
                // duplicate key makes Dictionary.Add throw.
                versions = int.Parse(sound.versions);
                sTemp = new SoundFX[versions];
                for (; ii < versions; ii++)
                {
                    // Pitch and volume are parsed with the invariant culture, so "0.5" reads the
                    // same on every system locale.
                    sTemp[ii] = new SoundFX(Content.Load<SoundEffect>("Sound\\xact\\" + sound.file + (ii + 1).ToString()),
                        float.Parse(sound.pitch, System.Globalization.CultureInfo.InvariantCulture),
                        float.Parse(sound.volume, System.Globalization.CultureInfo.InvariantCulture),
                        bool.Parse(sound.limit));
                }
                soundsVariant.Add(strSoundName, sTemp);
            }
            aeSongs = new AudioEngine("Content\\Sound\\xact\\songs.xgs");
            wbSongs = new WaveBank(aeSongs, "Content\\Sound\\xact\\wbSongs.xwb");
            sbSongs = new SoundBank(aeSongs, "Content\\Sound\\xact\\sbSongs.xsb");
            acSongs = aeSongs.GetCategory("Music");
            // This 0.6 is overwritten right away by UpdateSoundLevels from the saved settings.
            acSongs.SetVolume(0.6f);

            UpdateSoundLevels();
        }

        public static void UpdateSoundLevels()
        {
            // Settings 4 and 5 hold the music and sound steps; a music step of 6 becomes a
            // category volume of 0.6. The sound step is only stored here, not applied to the
            // effects.
            int iTemp = int.Parse(Global.dictSettings[4].GetValue().ToString());
            fMusicVolume = iTemp;
            SetSongVolume((float)iTemp / 10);
            iTemp = int.Parse(Global.dictSettings[5].GetValue().ToString());
            fSoundVolume = iTemp;
        }

        public static void SetSongVolume(float fVol)
        {
            acSongs.SetVolume(fVol);
        }

        /// <summary>
        /// Besides the music, this applies the sound step only to the first variant of each group.
        /// </summary>
        public static void SetSongVolume()
        {
            acSongs.SetVolume((float)fMusicVolume / 10);
            for (int ii = 0; ii < soundsVariant.Count(); ii++)
            {
                soundsVariant.ElementAt(ii).Value[0].SetVolume((float)fSoundVolume / 10);
            }
        }

        /// <summary>
        /// An adjust of 0 lowers the step and 1 raises it, clamped to 0..10. Any other value leaves
        /// the step unchanged but still re-applies it.
        /// </summary>
        public static void AdjustVolume(string strType, int adjust)
        {
            if (strType.Equals("Sound"))
            {
                if (adjust == 0 && fSoundVolume > 0)
                    fSoundVolume--;
                else
                    if (adjust == 1 & fSoundVolume < 10)
                        fSoundVolume++;
                for (int ii = 0; ii < soundsVariant.Count(); ii++)
                {
                    soundsVariant.ElementAt(ii).Value[0].SetVolume((float)fSoundVolume / 10);
                }
            }
            else
                if (strType.Equals("Music"))
                {
                    if (adjust == 0 && fMusicVolume > 0)
                        fMusicVolume--;
                    else
                        if (adjust == 1 & fMusicVolume < 10)
                            fMusicVolume++;

                    acSongs.SetVolume((float)fMusicVolume / 10);
                }
        }

        /// <summary>
        /// Uses the same dictionary enumeration order as NumberSounds and SoundName, so an index
        /// loop over the three stays consistent. Groups whose first variant has Limit set are
        /// skipped.
        /// </summary>
        public static void PlaySound(int iSound)
        {
            Random rndSound = new Random();

            string strSound = soundsVariant.ElementAt(iSound).Key;
            if (!soundsVariant[strSound][0].Limit)
                soundsVariant[strSound][rndSound.Next(0, soundsVariant[strSound].Length)].
                    Play(fSoundVolume, 0, true);
        }

        public static int NumberSounds()
        {
            return soundsVariant.Count();
        }

        public static string SoundName(int iSound)
        {
            return soundsVariant.ElementAt(iSound).Key;
        }

        /// <summary>
        /// Type 0 plays a music cue, types 1 and 2 play an effect, and any other type does nothing.
        /// An unknown effect name throws inside the try and is ignored silently.
        /// </summary>
        public static void PlaySound(int iType, string strSound, int xLoc)
        {
            switch (iType)
            {
                case 0:
                    sbSongs.PlayCue(strSound);
                    break;
                case 1:
                case 2: {
                    try
                            {
                                float fPan = DeterminePan(xLoc);
                                Random rndSound = new Random();

                                // Positions more than 20 px past either screen edge pass false as
                                // the last Play argument instead of true.
                                if (xLoc < -20 || xLoc > 1300)
                                    soundsVariant[strSound][rndSound.Next(0, soundsVariant[strSound].Length)].Play(fSoundVolume, fPan, false);
                                else
                                    soundsVariant[strSound][rndSound.Next(0, soundsVariant[strSound].Length)].Play(fSoundVolume, fPan, true);
                            }
                            catch
                            {
                            }
                        break;
                        }
            }
        }

        /// <summary>
        /// Pauses only the first variant of the group; a missing name is ignored.
        /// </summary>
        public static void StopSound(string strSound)
        {
            try
            {
                soundsVariant[strSound][0].Pause();
            }
            catch
            {
            }
        }

        /// <summary>
        /// X 640 is mid-screen, so this overload always plays with a pan of 0.
        /// </summary>
        public static void PlaySound(int iType, string strSound)
        {
            PlaySound(iType, strSound, 640);
        }

        /// <summary>
        /// Clamps X to 0..1280 and maps it linearly to a pan of -1 to 1; 0.0015625 is 1/640, so 0
        /// gives -1, 640 gives 0 and 1280 gives 1.
        /// </summary>
        private static float DeterminePan(int xLoc)
        {
            if (xLoc < 0)
                xLoc = 0;
            else
            if (xLoc > 1280)
                xLoc = 1280;
            float fPan = xLoc * 0.0015625f - 1;
            return fPan;
        }
    }
}
