/*
 * Records audio through a PInvokeLibrary.WaveIn object and shows the elapsed seconds while it
 * runs. Loading the form calls Preload, and Record calls Start and begins a one-second counter.
 * The second menu item either discards the recording or stops it and saves it as a timestamped
 * .wav file. The menu item's caption is the only record of which of these applies. After the form
 * closes, the caller reads the saved path from recordedFileName.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace MivoVex.UI
{
    /// <summary>
    /// Summary description for AudioRecording.
    /// </summary>
    public class AudioRecording : System.Windows.Forms.Form
    {
        /// <summary>
        /// Recorder owned by this form. It is disposed before closing in menuCancel_Click and again
        /// in Dispose.
        /// </summary>
        private PInvokeLibrary.WaveIn wi = new PInvokeLibrary.WaveIn();
        /// <summary>
        /// Path of the saved recording for the caller to read after closing. It stays empty on
        /// cancel and is reset to empty when saving fails.
        /// </summary>
        public string recordedFileName = "";
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuStart;
        private MenuItem menuCancel;
        /// <summary>
        /// Seconds counted by AudioTimer. It is never reset, which is fine because Record can be
        /// pressed only once.
        /// </summary>
        private int count;
        private System.Windows.Forms.Timer AudioTimer;
        private Label lblTime;
        private Label lblRecording;
        private PictureBox pictureBox1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                wi.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioRecording));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuStart = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.AudioTimer = new System.Windows.Forms.Timer();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblRecording = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuStart);
            this.mainMenu1.MenuItems.Add(this.menuCancel);
            // 
            // menuStart
            // 
            this.menuStart.Text = "Record";
            this.menuStart.Click += new System.EventHandler(this.menuStart_Click);
            // 
            // menuCancel
            // 
            this.menuCancel.Text = "Cancel";
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            // 
            // AudioTimer
            // 
            this.AudioTimer.Interval = 1000;
            this.AudioTimer.Tick += new System.EventHandler(this.AudioTimer_Tick);
            // 
            // lblTime
            // 
            this.lblTime.Font = new System.Drawing.Font("Segoe Condensed", 15F, System.Drawing.FontStyle.Regular);
            this.lblTime.Location = new System.Drawing.Point(0, 33);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(176, 22);
            // 
            // lblRecording
            // 
            this.lblRecording.Font = new System.Drawing.Font("Segoe Condensed", 15F, System.Drawing.FontStyle.Regular);
            this.lblRecording.Location = new System.Drawing.Point(0, 0);
            this.lblRecording.Name = "lblRecording";
            this.lblRecording.Size = new System.Drawing.Size(176, 32);
            this.lblRecording.Text = "Recording...";
            this.lblRecording.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 80);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(176, 100);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // AudioRecording
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblRecording);
            this.Controls.Add(this.lblTime);
            this.Menu = this.mainMenu1;
            this.Name = "AudioRecording";
            this.Text = "Audio Recording";
            this.Load += new System.EventHandler(this.AudioRecording_Load);
            this.ResumeLayout(false);
        }
        #endregion

        public AudioRecording()
        {
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            InitializeComponent();
        }

        /// <summary>
        /// To start recording and start timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuStart_Click(object sender, EventArgs e)
        {
            // This caption is the state flag that menuCancel_Click tests. Renaming it changes
            // whether a press saves or discards.
            menuCancel.Text = "Stop";
            // Disabling Record keeps Start from being called a second time on the same recorder.
            menuStart.Enabled = false;
            lblRecording.Visible = true;
            lblTime.Text = " 0 Seconds";
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // Start can fail by returning an error code or by throwing. Both paths show the
                // same message and close the form.
                if (wi.Start() != PInvokeLibrary.WavErr.SndErrOk)
                {
                    System.Windows.Forms.MessageBox.Show("FAILURE: Failed to start recording.");
                    this.Close();
                    return;
                }
                // The counter starts only after Start has succeeded, so the label counts actual
                // recording time.
                AudioTimer.Enabled = true;
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("FAILURE: Failed to start recording.");
                this.Close();
            }
        }

        private void menuCancel_Click(object sender, EventArgs e)
        {
            // "Cancel" means Record was never pressed, so there is nothing to save.
            if (menuCancel.Text == "Cancel")
            {
                wi.Dispose();
                this.Close();
            }
            else
            {
                wi.Stop();
                AudioTimer.Enabled = false;
                DalviVel.NorvoniaHandleShare objNorvoniaHandleShare = new DalviVel.NorvoniaHandleShare();
                // The file name is the result of getTimeStamp with ".wav" added, under a fixed
                // folder.
                recordedFileName = "\\My Documents\\My Pictures\\" + objNorvoniaHandleShare.getTimeStamp() + ".wav";
                if (wi.Save(recordedFileName) != PInvokeLibrary.WavErr.SndErrOk)
                {
                    recordedFileName = "";
                    System.Windows.Forms.MessageBox.Show("FAILURE: Failed to save file");
                }
                wi.Dispose();
                this.Close();
            }
        }

       
        private void AudioTimer_Tick(object sender, EventArgs e)
        {
          
            count = count + 1;
            // After the third tick the label reads " 3 Seconds.".
            lblTime.Text = " " + count + " Seconds.";
        }

        private void AudioRecording_Load(object sender, EventArgs e)
        {
            // This runs before Record can be pressed. If it fails, the form closes at once.
            if (wi.Preload(600000, 262144) != PInvokeLibrary.WavErr.SndErrOk)
            {
                System.Windows.Forms.MessageBox.Show("FAILURE: Failed to start recording");
                this.Close();
            }
        }

        
    }
}
