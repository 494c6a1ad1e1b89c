// Stand-in for the recorded sound of the commercial AudioSoundRecorder control (see
// AudioSoundRecorder.cs): the sound held in memory, which plays, has ranges deleted and is
// exported to a WAV file. WAV files are read and written by NAudio.
namespace AudioSoundRecorder
{
    using System;
    using System.Collections.Generic;
    using NAudio.Wave;

    public class RecordedSound
    {
        /// <summary>
        /// The sound is held as 44.1 kHz stereo floating point samples, left and right in turn.
        /// </summary>
        private const int Rate = 44100;
        private const int Channels = 2;

        private readonly AudioSoundRecorder owner;
        private readonly List<float> samples = new List<float>();
        private System.Windows.Forms.Timer playback;

        internal RecordedSound(AudioSoundRecorder owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The length of the sound in milliseconds.
        /// </summary>
        public int GetDuration()
        {
            return (int)(this.samples.Count / Channels * 1000L / Rate);
        }

        /// <summary>
        /// Plays the whole sound: SoundPlaybackDone is raised when its duration has passed.
        /// </summary>
        public void Play()
        {
            this.Stop();
            this.playback = this.owner.RaiseLater(this.GetDuration(), this.owner.OnSoundPlaybackDone);
        }

        public void Stop()
        {
            this.playback?.Dispose();
            this.playback = null;
        }

        /// <summary>
        /// Deletes the sound from nStartPosition to nEndPosition (milliseconds; -1 is the end).
        /// </summary>
        public void RequestDeleteRange(int nStartPosition, int nEndPosition)
        {
            int start = this.SampleIndex(nStartPosition, 0);
            this.samples.RemoveRange(start, this.SampleIndex(nEndPosition, start) - start);
        }

        /// <summary>
        /// Writes the part of the sound from the offset for the duration (milliseconds; -1 is to
        /// the end) to a PCM WAV file of the rate, channels and bits given, then raises
        /// SoundExportDone.
        /// </summary>
        public void RequestExportToFile(int nFrequency, int nChannels, int nBitsPerSample, int nOffsetMs, int nDurationMs, string strOutputPath)
        {
            int start = this.SampleIndex(nOffsetMs, 0);
            int end = nDurationMs < 0 ? this.samples.Count : this.SampleIndex(nOffsetMs + nDurationMs, start);
            float[] part = Convert(this.samples.GetRange(start, end - start).ToArray(), Rate, Channels, nFrequency, nChannels);
            using (WaveFileWriter writer = new WaveFileWriter(strOutputPath, new WaveFormat(nFrequency, nBitsPerSample, nChannels)))
            {
                writer.WriteSamples(part, 0, part.Length);
            }
            this.owner.RaiseLater(0, this.owner.OnSoundExportDone);
        }

        internal void Clear()
        {
            this.Stop();
            this.samples.Clear();
        }

        internal void Append(float[] more)
        {
            this.samples.AddRange(more);
        }

        /// <summary>
        /// The samples of a WAV file in the format of the sound in memory.
        /// </summary>
        internal static float[] ReadWaveFile(string path)
        {
            using (WaveFileReader reader = new WaveFileReader(path))
            {
                ISampleProvider provider = reader.ToSampleProvider();
                List<float> read = new List<float>();
                float[] buffer = new float[provider.WaveFormat.SampleRate * provider.WaveFormat.Channels];
                int count;
                while ((count = provider.Read(buffer, 0, buffer.Length)) > 0)
                {
                    read.AddRange(new ArraySegment<float>(buffer, 0, count));
                }
                return Convert(read.ToArray(), provider.WaveFormat.SampleRate, provider.WaveFormat.Channels, Rate, Channels);
            }
        }

        /// <summary>
        /// What the input device gives for the time it records: a 440 Hz tone.
        /// </summary>
        internal static float[] Tone(TimeSpan length)
        {
            float[] tone = new float[(long)(length.TotalSeconds * Rate) * Channels];
            for (int i = 0; i < tone.Length; i++)
            {
                tone[i] = (float)(0.25 * Math.Sin(2 * Math.PI * 440 * (i / Channels) / Rate));
            }
            return tone;
        }

        /// <summary>
        /// The index of the first sample at a time in milliseconds, within the sound; -1 gives
        /// the end.
        /// </summary>
        private int SampleIndex(int milliseconds, int least)
        {
            long index = milliseconds < 0 ? this.samples.Count : (long)milliseconds * Rate / 1000 * Channels;
            return (int)Math.Max(least, Math.Min(index, this.samples.Count));
        }

        /// <summary>
        /// Resamples (linearly) and remixes interleaved samples: more channels repeat the last
        /// one, fewer take the mean of all.
        /// </summary>
        private static float[] Convert(float[] from, int fromRate, int fromChannels, int toRate, int toChannels)
        {
            long frames = from.Length / fromChannels;
            float[] to = new float[frames * toRate / fromRate * toChannels];
            for (long i = 0; i < to.Length / toChannels; i++)
            {
                double position = (double)i * fromRate / toRate;
                long a = (long)position;
                long b = Math.Min(a + 1, frames - 1);
                double weight = position - a;
                for (int c = 0; c < toChannels; c++)
                {
                    to[i * toChannels + c] = (float)((1 - weight) * Frame(from, a, fromChannels, c, toChannels) + weight * Frame(from, b, fromChannels, c, toChannels));
                }
            }
            return to;
        }

        private static float Frame(float[] from, long frame, int fromChannels, int c, int toChannels)
        {
            if (toChannels >= fromChannels)
            {
                return from[frame * fromChannels + Math.Min(c, fromChannels - 1)];
            }
            float sum = 0;
            for (int k = 0; k < fromChannels; k++)
            {
                sum += from[frame * fromChannels + k];
            }
            return sum / fromChannels;
        }
    }
}
