// Stand-in for PInvokeLibrary's WaveIn, the phone's waveform-audio recorder (the device's
// waveIn calls). This machine has no microphone: the stand-in records silence for the time
// between Start and Stop, and Save writes it as a PCM WAV file of that length.
using System;
using System.Diagnostics;
using System.IO;

namespace PInvokeLibrary
{
    /// <summary>
    /// Result of each recorder call: SndErrOk, or SndErrWriteFailed when Save cannot write the file.
    /// </summary>
    public enum WavErr
    {
        SndErrOk = 0,
        SndErrWriteFailed
    }

    public class WaveIn : IDisposable
    {
        private const int SamplesPerSec = 11025;
        private const short Channels = 1;
        private const short BitsPerSample = 16;

        private int maxRecordLength = 0;
        private Stopwatch recordClock = new Stopwatch();
        private long recordedMilliseconds = 0;

        /// <summary>
        /// Readies the recorder for at most maxRecordLength_ms of sound, in buffers of bufferSize
        /// bytes.
        /// </summary>
        public WavErr Preload(int maxRecordLength_ms, int bufferSize)
        {
            maxRecordLength = maxRecordLength_ms;
            return WavErr.SndErrOk;
        }

        public WavErr Start()
        {
            recordClock.Restart();
            return WavErr.SndErrOk;
        }

        /// <summary>
        /// Ends the recording; it is as long as the time since Start, up to the preloaded maximum.
        /// </summary>
        public WavErr Stop()
        {
            recordClock.Stop();
            recordedMilliseconds = Math.Min(recordClock.ElapsedMilliseconds, maxRecordLength);
            return WavErr.SndErrOk;
        }

        /// <summary>
        /// Writes the stopped recording as a PCM WAV file.
        /// </summary>
        public WavErr Save(string fileName)
        {
            int blockAlign = Channels * BitsPerSample / 8;
            int dataLength = (int)(recordedMilliseconds * SamplesPerSec / 1000) * blockAlign;
            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
                {
                    writer.Write(new char[] { 'R', 'I', 'F', 'F' });
                    writer.Write(36 + dataLength);
                    writer.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                    writer.Write(16);
                    writer.Write((short)1);
                    writer.Write(Channels);
                    writer.Write(SamplesPerSec);
                    writer.Write(SamplesPerSec * blockAlign);
                    writer.Write((short)blockAlign);
                    writer.Write(BitsPerSample);
                    writer.Write(new char[] { 'd', 'a', 't', 'a' });
                    writer.Write(dataLength);
                    writer.Write(new byte[dataLength]);
                }
            }
            catch (IOException)
            {
                return WavErr.SndErrWriteFailed;
            }
            catch (UnauthorizedAccessException)
            {
                return WavErr.SndErrWriteFailed;
            }
            return WavErr.SndErrOk;
        }

        public void Dispose()
        {
            recordClock.Stop();
        }
    }
}
