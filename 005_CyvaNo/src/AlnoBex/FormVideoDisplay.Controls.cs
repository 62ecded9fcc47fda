/*
 * Keeps one shared video window and the file it plays. Instance creates that window on first call
 * and sets its videos folder beside the program. SetFileName goes through Instance, so a name can
 * be set before the window is first shown.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AlnoBex
{
    public partial class FormVideoDisplay
    {
        /// <summary>
        /// Creates the window on first use; the videos are looked for in the Videos folder next
        /// to the program.
        /// </summary>
        public static FormVideoDisplay Instance()
        {
            if (m_instance == null)
            {
                m_instance = new FormVideoDisplay();
                m_instance.m_videos_location = Path.Combine(Application.StartupPath, "Videos");
            }
            return m_instance;
        }

        //*******************************
        // Set the video file to show; a name without a folder is looked for in the videos folder.

        public static bool SetFileName(string file_name)
        {
            bool retval = false;
            // Instance never returns null here. A null or empty name therefore returns false and
            // leaves the current file unchanged.
            if (Instance() != null && !String.IsNullOrEmpty(file_name))
            {
                Instance().m_file_name = Path.Combine(Instance().m_videos_location, file_name);
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// The start timer is created stopped, with a 500 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            m_media_player = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
            m_tmr_start_video = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            m_media_player.Dock = DockStyle.Fill;
            m_media_player.Name = "m_media_player";
            m_media_player.MouseDownEvent += new AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_MouseDownEventHandler(OnWMMouseDown);
            m_tmr_start_video.Interval = 500;
            m_tmr_start_video.Tick += new EventHandler(OnVideoDisplayTimerTick);
            ClientSize = new System.Drawing.Size(640, 480);
            Controls.Add(m_media_player);
            Name = "FormVideoDisplay";
            StartPosition = FormStartPosition.CenterScreen;
            Closing += new System.ComponentModel.CancelEventHandler(OnVideoDisplayClosing);
            MouseDown += new MouseEventHandler(OnVideoDisplayMouseDown);
            Move += new EventHandler(OnVideoDisplayMove);
            Activated += new EventHandler(OnFormActivated);
            ResumeLayout(false);
        }
    }
}
