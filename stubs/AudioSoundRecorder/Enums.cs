// Stand-in for the enumerations of the commercial AudioSoundRecorder control (see
// AudioSoundRecorder.cs): the members its caller uses, and the error that loading a file gives.
namespace AudioSoundRecorder
{
    public enum enumAacEncodeModes
    {
        enumVBR
    }

    public enum enumEncodingFormats
    {
        enumWAV
    }

    public enum enumErrorCodes
    {
        enumSUCCESS,
        enumERR_LOADING_FILE
    }

    public enum enumMp3EncodeModes
    {
        enumVBR
    }

    public enum enumMp3EncodePresets
    {
        enumMEDIUM
    }

    public enum enumOggEncodeModes
    {
        enumQUALITY
    }

    public enum enumRecordingModes
    {
        enumAPPEND,
        enumFORCE_OVERWRITE
    }

    public enum enumWavEncodeModes
    {
        enumFLOATING_POINT
    }

    public enum enumWmaEncodeModes
    {
        enumVBR_QUALITY
    }
}
