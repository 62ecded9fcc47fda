/*
 * Plays a video file in one shared window that callers drive through static methods. SetCaption
 * and a file name held on the shared instance set what to play, ShowVideo loads the file and shows
 * the window, and HideVideo closes it. Closing the window clears the static instance reference, so
 * the shared state lasts only while the window is open. While a video is playing, moving the
 * window pauses it, and a timer resumes it once the moves stop. The pause only happens after the
 * window has been activated at least once.
 */
using System;
using Microsoft.MediaPlayer.Interop;
using System.ComponentModel;
using System.Windows.Forms;
using RENDALIN;
using System.IO;

namespace AlnoBex
{
    public partial class FormVideoDisplay : System.Windows.Forms.Form
    {
        private AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer m_media_player;
        private System.Windows.Forms.Timer m_tmr_start_video;
		private System.ComponentModel.IContainer components;

        private string m_file_name;
        private string m_caption;
        private string m_videos_location;
        /// <summary>
        /// Shared window reference used through Instance(); reset to null when the window closes.
        /// </summary>
        private static FormVideoDisplay m_instance = null;
        /// <summary>
        /// Set on the first activation and never cleared, so moves before the first activation do
        /// not pause playback.
        /// </summary>
        private bool m_form_activated;
        //*****************************

        private FormVideoDisplay()
        {
            m_instance = null;
            m_media_player = null;
            m_form_activated = false;
            InitializeComponent();
        }

        //***************************
        // Set the caption for the video display window

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool SetCaption(string caption)
        {
            bool retval = false;
            // Returns false, storing nothing, when Instance() gives no window; the caption takes
            // effect on the next ShowVideo, which copies it into the title bar.
            if(Instance() != null)
            {
                Instance().m_caption = caption;
                retval = true;
            }
            return retval;
        }

        //*******************************
        // Show the Video display window.

        public static void ShowVideo()
        {
            FormVideoDisplay instance = Instance();
            if(instance != null)
            {
                if (instance.Visible)
                {
                    // Closing the player releases the current media before the URL is assigned
                    // again below.
                    instance.m_media_player.close();
                    instance.Hide(); /* to allow the video to re-start from the beginning if the form was not closed */
                }

                // If the file is missing the window stays hidden and only a log message is
                // written.
                if (System.IO.File.Exists(instance.m_file_name))
                {
                    instance.m_media_player.URL = instance.m_file_name;
                    instance.Text = instance.m_caption;
                    instance.Show();
                }
                else
                    MessageLogger.LogMessage(String.Format("The video {0} was not found.  To show, install the WPA Videos setup kit.", instance.m_file_name), true);
            }

        }
        //**********************************
        // Hide the video display window

        public static void HideVideo()
        {
            FormVideoDisplay instance = Instance();
            if( instance != null)
                instance.Close();
        }

        //*************************
        // Clean up any resources being used.

        protected override void Dispose( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        //***********
        // Clear the instance on exit.

        private void OnVideoDisplayClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Dropping the static reference here ends the shared state; a later ShowVideo depends
            // on Instance() to supply a window.
            m_instance = null;
        }

        private void OnVideoDisplayMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        private void OnWMMouseDown(object sender, AxMicrosoft.MediaPlayer.Interop._WMPOCXEvents_MouseDownEvent e)
        {
        }

        //**********
        // If a move occurs, pause the video and restart it when the timer fires.

        private void OnVideoDisplayMove(object sender, System.EventArgs e)
        {
            if (m_media_player != null && m_form_activated && m_media_player.playState == WMPPlayState.wmppsPlaying)
            {
                m_media_player.Ctlcontrols.pause();
                // Turning the timer off and on again restarts its countdown, so a series of moves
                // keeps playback paused until the window has been still for a full interval.
                m_tmr_start_video.Enabled = false;
                m_tmr_start_video.Enabled = true;
            }
        }

        private void OnVideoDisplayTimerTick(object sender, System.EventArgs e)
        {
            // The timer acts once per restart: it disables itself and resumes only a video still
            // in the paused state, so a video stopped or closed in the meantime stays as it is.
            m_tmr_start_video.Enabled = false;
            if (m_media_player != null && m_form_activated && m_media_player.playState == WMPPlayState.wmppsPaused)
            {
                m_media_player.Ctlcontrols.play();
            }
        }

        private void OnFormActivated(object sender, System.EventArgs e)
        {
            m_form_activated = true;
        }
    }
}
