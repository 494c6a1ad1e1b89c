/*
 * Two enumerations, one of four button identifiers and one of five audio states.
 */
namespace CSAudioModulePC
{
    public enum ButtonID
    {
        Erase,
        Play,
        Stop,
        Record
    }

    public enum AudioState
    {
        None,
        Recording,
        Appending,
        Playing,
        Disable
    }
}
