// A media item of the Windows Media Player control stand-in (see AxWindowsMediaPlayer.cs).
namespace WMPLib
{
    public class WMPMedia
    {
        public WMPMedia(string url)
        {
            sourceURL = url;
        }

        public string sourceURL { get; }
    }
}
