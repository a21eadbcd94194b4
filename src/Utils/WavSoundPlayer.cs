using System;
using System.Runtime.InteropServices;
using System.IO;

namespace bravaNia.Utils
{
    /// <summary>
    /// Plays wav sounds through the Windows CE sound API.
    /// </summary>
    public static class WavSoundPlayer
    {
        /// <summary>
        /// Enum Sound Media type
        /// </summary>
        public enum SoundMedia
        {
            ApplicationStart,
            ApplicationStop,
            LoginSuccess,
            ProccessFinish,
            ButtonClick,
            ProductAdd,
            ProductRemove,
            Notify,
            Rejection,
            Error
        }


        /// <summary>
        /// WinCE Player Flags
        /// </summary>
        private enum Flags
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_MEMORY = 0x0004,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_ALIAS = 0x00010000,
            SND_ALIAS_ID = 0x00110000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }

        /// <summary>
        ///	Play a wav sound file from a path.
        ///	Async    : play the file asynchronously and return immediately
        ///	Sync      : play the file synchronously till finish
        /// </summary>
        public static void Play(string SoundMediaFilePath, bool Synchronously)
        {
            // Async returns immediately; with Sync the call blocks the caller until the sound
            // ends.
            Flags f = Flags.SND_ASYNC;
            if (Synchronously) f = Flags.SND_SYNC;

            string url = SoundMediaFilePath;
            // SND_FILENAME makes PlaySound treat the string as a file path, not an alias.
            WCE_PlaySound(url, IntPtr.Zero, (int)f | (int)Flags.SND_FILENAME);
        }

        [DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern int WCE_PlaySound(string szSound,
                IntPtr hMod, int flags);
        /// <summary>
        /// The buffer of the last sound played from memory, pinned until the next one has started:
        /// PlaySound with SND_ASYNC reads it after the call returns.
        /// </summary>
        private static GCHandle playing;

        /// <summary>
        /// Plays a wav image from memory, pinning it in playing and only then releasing the
        /// previous sound's buffer.
        /// </summary>
        private static void PlayPinned(byte[] data, int flags)
        {
            GCHandle last = playing;
            playing = GCHandle.Alloc(data, GCHandleType.Pinned);
            WCE_PlaySoundBytes(data, IntPtr.Zero, flags);
            if (last.IsAllocated) last.Free();
        }

        /// <summary>
        /// Play Media from Stream.
        /// </summary>
        /// <param name="SoundMediaStream"></param>
        /// <param name="Synchronously"></param>
        public static void Play(Stream SoundMediaStream, bool Synchronously)
        {
            Flags f = Flags.SND_ASYNC;
            if (Synchronously) f = Flags.SND_SYNC;

            // Reads the whole stream from its current position into memory, so the stream must be
            // seekable and positioned at the start; a stream longer than int.MaxValue cannot be
            // cast here.
            byte[] k = new byte[SoundMediaStream.Length];
            SoundMediaStream.Read(k, 0, (int)SoundMediaStream.Length);

            // SND_MEMORY tells PlaySound the buffer holds a complete wav image; for async playback
            // the buffer has to stay alive until playing ends, so it stays pinned in playing.
            PlayPinned(k, (int)f | (int)Flags.SND_MEMORY);

        }

        [DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern int WCE_PlaySoundBytes(byte[] szSound,
                IntPtr hMod, int flags);

        /// <summary>
        /// Play Media from byte buffer.
        /// </summary>
        /// <param name="SoundMediaByte"></param>
        /// <param name="Synchronously"></param>
        public static void Play(byte[] SoundMediaByte, bool Synchronously)
        {
            Flags f = Flags.SND_ASYNC;
            if (Synchronously) f = Flags.SND_SYNC;

            byte[] k = SoundMediaByte;
            // The caller's array is passed directly, not copied, so it must not change while an
            // async sound plays.
            PlayPinned(k, (int)f | (int)Flags.SND_MEMORY);

        }

        /// <summary>
        /// Play SoundMedia.
        /// </summary>
        public static void Play(SoundMedia SM, bool Synchronously)
        {
            // An unknown enum value leaves an empty buffer and plays nothing useful.
            byte[] iData = new byte[0];
            string soundMediaPath = "";

            switch (SM)
            {
                case SoundMedia.ApplicationStart:
                    {
                        iData = Properties.Resources.ApplicationStart;
                        break;
                    }
                case SoundMedia.ApplicationStop:
                    {
                        iData = Properties.Resources.ApplicationStop;
                        break;
                    }
                case SoundMedia.LoginSuccess:
                    {
                        iData = Properties.Resources.LoginSuccess;
                        break;
                    }
                case SoundMedia.ProccessFinish:
                    {
                        iData = Properties.Resources.ProccessFinish;
                        break;
                    }
                case SoundMedia.ButtonClick:
                    {
                        iData = Properties.Resources.ButtonClick;
                        break;
                    }
                case SoundMedia.ProductAdd:
                    {
                        iData = Properties.Resources.ProductAdd;
                        break;
                    }
                case SoundMedia.ProductRemove:
                    {
                        iData = Properties.Resources.ProductRemove;
                        break;
                    }
                case SoundMedia.Notify:
                    {
                        iData = Properties.Resources.Notify;
                        break;
                    }
                case SoundMedia.Rejection:
                    {
                        iData = Properties.Resources.Rejection;
                        break;
                    }
                case SoundMedia.Error:
                    {
                        iData = Properties.Resources.Error;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            Flags f = Flags.SND_ASYNC;
            if (Synchronously) f = Flags.SND_SYNC;


            // soundMediaPath is never set in this method, so the embedded resource branch is
            // always taken.
            if (soundMediaPath != "")
            {
                WCE_PlaySound(soundMediaPath, IntPtr.Zero, (int)f | (int)Flags.SND_FILENAME);
                return;
            }
            else
            {
                PlayPinned(iData, (int)f | (int)Flags.SND_MEMORY);
                return;
            }
        }
    }
}
