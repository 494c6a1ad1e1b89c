// Stand-in for the encoding settings of the commercial AudioSoundRecorder control (see
// AudioSoundRecorder.cs). The stand-in keeps them; it records and exports WAV only.
namespace AudioSoundRecorder
{
    public class EncodeFormats
    {
        public enumEncodingFormats ForExporting { get; set; }

        public EncodeWav WAV { get; } = new EncodeWav();
    }

    public class EncodeWav
    {
        public enumWavEncodeModes EncodeMode { get; set; }
    }
}
