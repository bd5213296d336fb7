// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer), which
// Mono cannot host. It decodes no media: it keeps the playlist, a play state and the settings the
// till sets, shows the name of the item "playing" on a black face, lets each item play for
// ItemSeconds and then ends it, and raises PlayStateChange, ClickEvent and MouseDownEvent as the
// real control does.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        /// <summary>
        /// How long the stand-in "plays" one playlist item.
        /// </summary>
        public const int ItemSeconds = 10;

        private readonly Timer _clock = new Timer { Interval = ItemSeconds * 1000 };
        private WMPPlayState _playState = WMPPlayState.wmppsUndefined;
        private int _index;

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_ClickEventHandler ClickEvent;
        public event _WMPOCXEvents_MouseDownEventHandler MouseDownEvent;

        public AxWindowsMediaPlayer()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font(FontFamily.GenericSansSerif, 36F, FontStyle.Regular, GraphicsUnit.Pixel);
            settings = new WMPSettings();
            currentPlaylist = new WMPPlaylist();
            Ctlcontrols = new WMPControls(this);
            _clock.Tick += (o, e) => EndItem();
        }

        /// <summary>
        /// The control's saved designer state; the stand-in has none to restore.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public bool enableContextMenu { get; set; }

        public bool stretchToFit { get; set; }

        public string uiMode { get; set; }

        public bool fullScreen { get; set; }

        public WMPSettings settings { get; }

        public WMPPlaylist currentPlaylist { get; }

        public WMPControls Ctlcontrols { get; }

        public WMPPlayState playState => _playState;

        public WMPMedia newMedia(string url)
        {
            return new WMPMedia(url);
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }

        internal void Play()
        {
            if (currentPlaylist.count <= 0)
            {
                return;
            }
            if (_index >= currentPlaylist.count)
            {
                _index = 0;
            }
            _clock.Stop();
            _clock.Start();
            SetState(WMPPlayState.wmppsPlaying);
        }

        internal void Stop()
        {
            _clock.Stop();
            _index = 0;
            SetState(WMPPlayState.wmppsStopped);
        }

        /// <summary>
        /// The current item has played out: report its end, then go on to the next item (from the
        /// top again in loop mode) or stop after the last one.
        /// </summary>
        private void EndItem()
        {
            _clock.Stop();
            SetState(WMPPlayState.wmppsMediaEnded);
            _index++;
            if (_index >= currentPlaylist.count && settings.getMode("loop"))
            {
                _index = 0;
            }
            if (_index < currentPlaylist.count)
            {
                Play();
            }
            else
            {
                Stop();
            }
        }

        private void SetState(WMPPlayState state)
        {
            _playState = state;
            Invalidate();
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_playState == WMPPlayState.wmppsPlaying && _index < currentPlaylist.count)
            {
                TextRenderer.DrawText(e.Graphics, Path.GetFileName(currentPlaylist.Item(_index).sourceURL), Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var p = PointToClient(MousePosition);
            ClickEvent?.Invoke(this, new _WMPOCXEvents_ClickEvent(1, p.X, p.Y));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MouseDownEvent?.Invoke(this, new _WMPOCXEvents_MouseDownEvent(e.Button == MouseButtons.Right ? (short)2 : (short)1, e.X, e.Y));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _clock.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
