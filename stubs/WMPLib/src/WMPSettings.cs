// Player settings of the Windows Media Player control stand-in (see AxWindowsMediaPlayer.cs).
using System.Collections.Generic;

namespace WMPLib
{
    public class WMPSettings
    {
        private readonly Dictionary<string, bool> _modes = new Dictionary<string, bool>();

        public int volume { get; set; } = 50;

        public void setMode(string modeName, bool value)
        {
            _modes[modeName] = value;
        }

        public bool getMode(string modeName)
        {
            return _modes.TryGetValue(modeName, out var value) && value;
        }
    }
}
