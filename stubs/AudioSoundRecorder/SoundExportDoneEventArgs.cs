// Stand-in for the arguments of the SoundExportDone event of the commercial AudioSoundRecorder
// control (see AudioSoundRecorder.cs).
namespace AudioSoundRecorder
{
    using System;

    public class SoundExportDoneEventArgs : EventArgs
    {
    }
}
