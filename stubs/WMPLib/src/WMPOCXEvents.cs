// Event arguments and handlers of the Windows Media Player control stand-in (see
// AxWindowsMediaPlayer.cs), in the shape of the interop's _WMPOCXEvents_* types.
namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);

    public delegate void _WMPOCXEvents_MouseDownEventHandler(object sender, _WMPOCXEvents_MouseDownEvent e);

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    /// <summary>
    /// Unlike the interop event types, this one and the MouseDown event carry no nShiftState.
    /// </summary>
    public class _WMPOCXEvents_ClickEvent
    {
        public short nButton;
        public int fX;
        public int fY;

        public _WMPOCXEvents_ClickEvent(short nButton, int fX, int fY)
        {
            this.nButton = nButton;
            this.fX = fX;
            this.fY = fY;
        }
    }

    public class _WMPOCXEvents_MouseDownEvent
    {
        public short nButton;
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseDownEvent(short nButton, int fX, int fY)
        {
            this.nButton = nButton;
            this.fX = fX;
            this.fY = fY;
        }
    }
}
