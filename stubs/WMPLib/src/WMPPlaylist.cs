// The current playlist of the Windows Media Player control stand-in (see AxWindowsMediaPlayer.cs).
using System.Collections.Generic;

namespace WMPLib
{
    public class WMPPlaylist
    {
        private readonly List<WMPMedia> _items = new List<WMPMedia>();

        public string name { get; set; } = string.Empty;

        public int count => _items.Count;

        public WMPMedia Item(int index)
        {
            return _items[index];
        }

        public void appendItem(WMPMedia media)
        {
            _items.Add(media);
        }

        public void clear()
        {
            _items.Clear();
        }
    }
}
