// Play and stop of the Windows Media Player control stand-in (see AxWindowsMediaPlayer.cs).
using AxWMPLib;

namespace WMPLib
{
    public class WMPControls
    {
        private readonly AxWindowsMediaPlayer _player;

        internal WMPControls(AxWindowsMediaPlayer player)
        {
            _player = player;
        }

        public void play()
        {
            _player.Play();
        }

        public void stop()
        {
            _player.Stop();
        }
    }
}
