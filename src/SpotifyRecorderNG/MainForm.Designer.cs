namespace SpotifyRecorderNG
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lvSongs = new System.Windows.Forms.ListView();
            this.colArtist = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colTitle = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colAlbum = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colStatus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.picCover = new System.Windows.Forms.PictureBox();
            this.lblOutPutDirectory = new System.Windows.Forms.Label();
            this.txtOutPutDirectory = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblBitrate = new System.Windows.Forms.Label();
            this.cmbBitrate = new System.Windows.Forms.ComboBox();
            this.lblCustomLameParameters = new System.Windows.Forms.Label();
            this.txtCustomLameParameters = new System.Windows.Forms.TextBox();
            this.chkDelete15SecTracks = new System.Windows.Forms.CheckBox();
            this.chkDelete30SecTracks = new System.Windows.Forms.CheckBox();
            this.chkAudioScrobbler = new System.Windows.Forms.CheckBox();
            this.chkMuteAudioSessions = new System.Windows.Forms.CheckBox();
            this.dlgOutPutDirectory = new System.Windows.Forms.FolderBrowserDialog();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picCover)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStartStop
            // 
            this.btnStartStop.Location = new System.Drawing.Point(12, 12);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(100, 27);
            this.btnStartStop.TabIndex = 0;
            this.btnStartStop.Text = "Start";
            this.btnStartStop.UseVisualStyleBackColor = true;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(124, 18);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(120, 13);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Spotify is not running";
            // 
            // lvSongs
            // 
            this.lvSongs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSongs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colArtist,
            this.colTitle,
            this.colAlbum,
            this.colStatus});
            this.lvSongs.FullRowSelect = true;
            this.lvSongs.HideSelection = false;
            this.lvSongs.Location = new System.Drawing.Point(12, 48);
            this.lvSongs.MultiSelect = false;
            this.lvSongs.Name = "lvSongs";
            this.lvSongs.Size = new System.Drawing.Size(600, 260);
            this.lvSongs.TabIndex = 2;
            this.lvSongs.UseCompatibleStateImageBehavior = false;
            this.lvSongs.View = System.Windows.Forms.View.Details;
            this.lvSongs.SelectedIndexChanged += new System.EventHandler(this.lvSongs_SelectedIndexChanged);
            // 
            // colArtist
            // 
            this.colArtist.Text = "Artist";
            this.colArtist.Width = 140;
            // 
            // colTitle
            // 
            this.colTitle.Text = "Title";
            this.colTitle.Width = 180;
            // 
            // colAlbum
            // 
            this.colAlbum.Text = "Album";
            this.colAlbum.Width = 140;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 130;
            // 
            // picCover
            // 
            this.picCover.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picCover.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picCover.Location = new System.Drawing.Point(622, 48);
            this.picCover.Name = "picCover";
            this.picCover.Size = new System.Drawing.Size(150, 150);
            this.picCover.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCover.TabIndex = 3;
            this.picCover.TabStop = false;
            // 
            // lblOutPutDirectory
            // 
            this.lblOutPutDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOutPutDirectory.AutoSize = true;
            this.lblOutPutDirectory.Location = new System.Drawing.Point(12, 323);
            this.lblOutPutDirectory.Name = "lblOutPutDirectory";
            this.lblOutPutDirectory.Size = new System.Drawing.Size(90, 13);
            this.lblOutPutDirectory.TabIndex = 4;
            this.lblOutPutDirectory.Text = "Output directory:";
            // 
            // txtOutPutDirectory
            // 
            this.txtOutPutDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutPutDirectory.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::SpotifyRecorderNG.Properties.Settings.Default, "OutPutDirectory", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtOutPutDirectory.Location = new System.Drawing.Point(130, 320);
            this.txtOutPutDirectory.Name = "txtOutPutDirectory";
            this.txtOutPutDirectory.Size = new System.Drawing.Size(600, 20);
            this.txtOutPutDirectory.TabIndex = 5;
            this.txtOutPutDirectory.Text = global::SpotifyRecorderNG.Properties.Settings.Default.OutPutDirectory;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(736, 318);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(36, 23);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblBitrate
            // 
            this.lblBitrate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBitrate.AutoSize = true;
            this.lblBitrate.Location = new System.Drawing.Point(12, 352);
            this.lblBitrate.Name = "lblBitrate";
            this.lblBitrate.Size = new System.Drawing.Size(40, 13);
            this.lblBitrate.TabIndex = 7;
            this.lblBitrate.Text = "Bitrate:";
            // 
            // cmbBitrate
            // 
            this.cmbBitrate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBitrate.Location = new System.Drawing.Point(130, 349);
            this.cmbBitrate.Name = "cmbBitrate";
            this.cmbBitrate.Size = new System.Drawing.Size(120, 21);
            this.cmbBitrate.TabIndex = 8;
            this.cmbBitrate.SelectedIndexChanged += new System.EventHandler(this.cmbBitrate_SelectedIndexChanged);
            // 
            // lblCustomLameParameters
            // 
            this.lblCustomLameParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCustomLameParameters.AutoSize = true;
            this.lblCustomLameParameters.Location = new System.Drawing.Point(12, 381);
            this.lblCustomLameParameters.Name = "lblCustomLameParameters";
            this.lblCustomLameParameters.Size = new System.Drawing.Size(95, 13);
            this.lblCustomLameParameters.TabIndex = 9;
            this.lblCustomLameParameters.Text = "Lame parameters:";
            // 
            // txtCustomLameParameters
            // 
            this.txtCustomLameParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustomLameParameters.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::SpotifyRecorderNG.Properties.Settings.Default, "CustomLameParameters", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtCustomLameParameters.Location = new System.Drawing.Point(130, 378);
            this.txtCustomLameParameters.Name = "txtCustomLameParameters";
            this.txtCustomLameParameters.Size = new System.Drawing.Size(642, 20);
            this.txtCustomLameParameters.TabIndex = 10;
            this.txtCustomLameParameters.Text = global::SpotifyRecorderNG.Properties.Settings.Default.CustomLameParameters;
            // 
            // chkDelete15SecTracks
            // 
            this.chkDelete15SecTracks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDelete15SecTracks.AutoSize = true;
            this.chkDelete15SecTracks.Checked = global::SpotifyRecorderNG.Properties.Settings.Default.Delete15SecTracks;
            this.chkDelete15SecTracks.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SpotifyRecorderNG.Properties.Settings.Default, "Delete15SecTracks", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkDelete15SecTracks.Location = new System.Drawing.Point(12, 408);
            this.chkDelete15SecTracks.Name = "chkDelete15SecTracks";
            this.chkDelete15SecTracks.Size = new System.Drawing.Size(220, 17);
            this.chkDelete15SecTracks.TabIndex = 11;
            this.chkDelete15SecTracks.Text = "Delete tracks of 15 seconds or less";
            this.chkDelete15SecTracks.UseVisualStyleBackColor = true;
            // 
            // chkDelete30SecTracks
            // 
            this.chkDelete30SecTracks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDelete30SecTracks.AutoSize = true;
            this.chkDelete30SecTracks.Checked = global::SpotifyRecorderNG.Properties.Settings.Default.Delete30SecTracks;
            this.chkDelete30SecTracks.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SpotifyRecorderNG.Properties.Settings.Default, "Delete30SecTracks", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkDelete30SecTracks.Location = new System.Drawing.Point(12, 431);
            this.chkDelete30SecTracks.Name = "chkDelete30SecTracks";
            this.chkDelete30SecTracks.Size = new System.Drawing.Size(220, 17);
            this.chkDelete30SecTracks.TabIndex = 12;
            this.chkDelete30SecTracks.Text = "Delete tracks of 30 seconds or less";
            this.chkDelete30SecTracks.UseVisualStyleBackColor = true;
            // 
            // chkAudioScrobbler
            // 
            this.chkAudioScrobbler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAudioScrobbler.AutoSize = true;
            this.chkAudioScrobbler.Checked = global::SpotifyRecorderNG.Properties.Settings.Default.AudioScrobbler;
            this.chkAudioScrobbler.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SpotifyRecorderNG.Properties.Settings.Default, "AudioScrobbler", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkAudioScrobbler.Location = new System.Drawing.Point(300, 408);
            this.chkAudioScrobbler.Name = "chkAudioScrobbler";
            this.chkAudioScrobbler.Size = new System.Drawing.Size(220, 17);
            this.chkAudioScrobbler.TabIndex = 13;
            this.chkAudioScrobbler.Text = "Look up album and cover at Last.fm";
            this.chkAudioScrobbler.UseVisualStyleBackColor = true;
            // 
            // chkMuteAudioSessions
            // 
            this.chkMuteAudioSessions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkMuteAudioSessions.AutoSize = true;
            this.chkMuteAudioSessions.Checked = global::SpotifyRecorderNG.Properties.Settings.Default.MuteAudioSessions;
            this.chkMuteAudioSessions.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SpotifyRecorderNG.Properties.Settings.Default, "MuteAudioSessions", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkMuteAudioSessions.Location = new System.Drawing.Point(300, 431);
            this.chkMuteAudioSessions.Name = "chkMuteAudioSessions";
            this.chkMuteAudioSessions.Size = new System.Drawing.Size(260, 17);
            this.chkMuteAudioSessions.TabIndex = 14;
            this.chkMuteAudioSessions.Text = "Mute other audio sessions while recording";
            this.chkMuteAudioSessions.UseVisualStyleBackColor = true;
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Enabled = true;
            this.tmrRefresh.Interval = 1000;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.chkMuteAudioSessions);
            this.Controls.Add(this.chkAudioScrobbler);
            this.Controls.Add(this.chkDelete30SecTracks);
            this.Controls.Add(this.chkDelete15SecTracks);
            this.Controls.Add(this.txtCustomLameParameters);
            this.Controls.Add(this.lblCustomLameParameters);
            this.Controls.Add(this.cmbBitrate);
            this.Controls.Add(this.lblBitrate);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtOutPutDirectory);
            this.Controls.Add(this.lblOutPutDirectory);
            this.Controls.Add(this.picCover);
            this.Controls.Add(this.lvSongs);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnStartStop);
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "MainForm";
            this.Text = "SpotifyRecorderNG";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.picCover)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStartStop;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ListView lvSongs;
        private System.Windows.Forms.ColumnHeader colArtist;
        private System.Windows.Forms.ColumnHeader colTitle;
        private System.Windows.Forms.ColumnHeader colAlbum;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.PictureBox picCover;
        private System.Windows.Forms.Label lblOutPutDirectory;
        private System.Windows.Forms.TextBox txtOutPutDirectory;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblBitrate;
        private System.Windows.Forms.ComboBox cmbBitrate;
        private System.Windows.Forms.Label lblCustomLameParameters;
        private System.Windows.Forms.TextBox txtCustomLameParameters;
        private System.Windows.Forms.CheckBox chkDelete15SecTracks;
        private System.Windows.Forms.CheckBox chkDelete30SecTracks;
        private System.Windows.Forms.CheckBox chkAudioScrobbler;
        private System.Windows.Forms.CheckBox chkMuteAudioSessions;
        private System.Windows.Forms.FolderBrowserDialog dlgOutPutDirectory;
        private System.Windows.Forms.Timer tmrRefresh;
    }
}
