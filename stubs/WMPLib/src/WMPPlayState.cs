// Play states of the Windows Media Player control stand-in (see AxWindowsMediaPlayer.cs), with the
// control's numbers.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8,
    }
}
