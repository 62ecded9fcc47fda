// Stand-in for the Windows Media Player control and its interop types
// (AxMicrosoft.MediaPlayer.Interop, Microsoft.MediaPlayer.Interop). There is no COM here: the
// control is a plain WinForms control that takes the file it is given, keeps the play state that
// URL, play, pause and close lead to, and shows the file name instead of the picture.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.MediaPlayer.Interop
{
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsPaused = 2,
		wmppsPlaying = 3
	}

	public interface IWMPControls
	{
		void play();
		void pause();
	}
}

namespace AxMicrosoft.MediaPlayer.Interop
{
	using Microsoft.MediaPlayer.Interop;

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

	public delegate void _WMPOCXEvents_MouseDownEventHandler(object sender, _WMPOCXEvents_MouseDownEvent e);

	public class AxWindowsMediaPlayer : Control
	{
		private string m_url = "";
		private WMPPlayState m_play_state = WMPPlayState.wmppsUndefined;
		private readonly PlayerControls m_controls;

		public event _WMPOCXEvents_MouseDownEventHandler MouseDownEvent;

		public AxWindowsMediaPlayer()
		{
			m_controls = new PlayerControls(this);
			BackColor = Color.Black;
			ForeColor = Color.White;
		}

		/// <summary>Setting a file name opens it and starts playing, as the player does.</summary>
		public string URL
		{
			get { return m_url; }
			set
			{
				m_url = value ?? "";
				SetState(m_url.Length > 0 ? WMPPlayState.wmppsPlaying : WMPPlayState.wmppsUndefined);
			}
		}

		public WMPPlayState playState
		{
			get { return m_play_state; }
		}

		public IWMPControls Ctlcontrols
		{
			get { return m_controls; }
		}

		public void close()
		{
			m_url = "";
			SetState(WMPPlayState.wmppsUndefined);
		}

		private void SetState(WMPPlayState state)
		{
			m_play_state = state;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (MouseDownEvent != null)
			{
				short button = (short)(e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 4 : 1);
				MouseDownEvent(this, new _WMPOCXEvents_MouseDownEvent(button, e.X, e.Y));
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string text = m_url.Length == 0 ? "" : System.IO.Path.GetFileName(m_url) + (m_play_state == WMPPlayState.wmppsPaused ? " (paused)" : "");
			TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}

		private class PlayerControls : IWMPControls
		{
			private readonly AxWindowsMediaPlayer m_player;

			public PlayerControls(AxWindowsMediaPlayer player)
			{
				m_player = player;
			}

			public void play()
			{
				if (m_player.m_url.Length > 0)
				{
					m_player.SetState(WMPPlayState.wmppsPlaying);
				}
			}

			public void pause()
			{
				if (m_player.m_play_state == WMPPlayState.wmppsPlaying)
				{
					m_player.SetState(WMPPlayState.wmppsPaused);
				}
			}
		}
	}
}
