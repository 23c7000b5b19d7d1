using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace ChesterClean
{
    /// <summary>
    /// One variant of a sound from SoundData.xml, with its own pitch and volume. A Limit sound
    /// plays through a single kept instance, so it never overlaps itself and can be paused.
    /// </summary>
    public class SoundFX
    {
        private SoundEffect seSound;
        private SoundEffectInstance seiInstance;
        private float fPitch;
        private float fVolume;
        private bool bLimit;

        public bool Limit { get { return bLimit; } }

        public SoundFX(SoundEffect seSound, float fPitch, float fVolume, bool bLimit)
        {
            this.seSound = seSound;
            this.fPitch = fPitch;
            this.fVolume = fVolume;
            this.bLimit = bLimit;
        }

        /// <summary>
        /// iVolume is the 0..10 sound level. Sounds from off screen (bOnScreen false) play at half
        /// volume; the pan already points them to their side.
        /// </summary>
        public void Play(int iVolume, float fPan, bool bOnScreen)
        {
            float fPlayVolume = fVolume * iVolume / 10f;
            if (!bOnScreen)
                fPlayVolume *= 0.5f;
            fPlayVolume = MathHelper.Clamp(fPlayVolume, 0f, 1f);
            // The game-wide pitch shift is added to this sound's own pitch.
            float fPlayPitch = MathHelper.Clamp(fPitch + SoundMan.fPitchMod, -1f, 1f);
            fPan = MathHelper.Clamp(fPan, -1f, 1f);

            if (bLimit)
            {
                if (seiInstance == null)
                    seiInstance = seSound.CreateInstance();
                // A new play restarts the one instance instead of layering a second copy.
                seiInstance.Stop();
                seiInstance.Volume = fPlayVolume;
                seiInstance.Pitch = fPlayPitch;
                seiInstance.Pan = fPan;
                seiInstance.Play();
            }
            else
                seSound.Play(fPlayVolume, fPlayPitch, fPan);
        }

        /// <summary>
        /// fVol is the 0..1 sound level; it reaches the kept instance of a Limit sound that is
        /// already playing. Later plays take their level from Play.
        /// </summary>
        public void SetVolume(float fVol)
        {
            if (seiInstance != null)
                seiInstance.Volume = MathHelper.Clamp(fVolume * fVol, 0f, 1f);
        }

        /// <summary>
        /// Only a Limit sound has an instance to pause; other sounds are fire and forget.
        /// </summary>
        public void Pause()
        {
            if (seiInstance != null)
                seiInstance.Pause();
        }
    }
}
