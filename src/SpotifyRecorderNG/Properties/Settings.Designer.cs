namespace SpotifyRecorderNG.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public double DefaultSpotifyPollIntervall {
            get {
                return ((double)(this["DefaultSpotifyPollIntervall"]));
            }
            set {
                this["DefaultSpotifyPollIntervall"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomLameParameters {
            get {
                return ((string)(this["CustomLameParameters"]));
            }
            set {
                this["CustomLameParameters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutPutDirectory {
            get {
                return ((string)(this["OutPutDirectory"]));
            }
            set {
                this["OutPutDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Delete15SecTracks {
            get {
                return ((bool)(this["Delete15SecTracks"]));
            }
            set {
                this["Delete15SecTracks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Delete30SecTracks {
            get {
                return ((bool)(this["Delete30SecTracks"]));
            }
            set {
                this["Delete30SecTracks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("spotify")]
        public string SpotifyProcessName {
            get {
                return ((string)(this["SpotifyProcessName"]));
            }
            set {
                this["SpotifyProcessName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MuteAudioSessions {
            get {
                return ((bool)(this["MuteAudioSessions"]));
            }
            set {
                this["MuteAudioSessions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128;192;320;")]
        public string LameBitrates {
            get {
                return ((string)(this["LameBitrates"]));
            }
            set {
                this["LameBitrates"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192")]
        public int SelectedBitrate {
            get {
                return ((int)(this["SelectedBitrate"]));
            }
            set {
                this["SelectedBitrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"Please note:\n\nSpodify does NOT allow copying, redistributing, reproducing, “ripping”, recording, transferring any part of its service or content. This may also violate copyright regulations!!! \n\nSee also https://www.spotify.com/uk/legal/end-user-agreement .\n\nThis program was just written to learn programming C#i.e . reading command output from STDOUT, reading file properties and interacting with the NAudio library! \n\nUse it carefully and only for programming skills!\n\nPress YES if you agree with this and the Spodify EUA\nNO to disagree and exit.")]
        public string WarningMessage {
            get {
                return ((string)(this["WarningMessage"]));
            }
            set {
                this["WarningMessage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WarningRead {
            get {
                return ((bool)(this["WarningRead"]));
            }
            set {
                this["WarningRead"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int MinimumVolumeInPercent {
            get {
                return ((int)(this["MinimumVolumeInPercent"]));
            }
            set {
                this["MinimumVolumeInPercent"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AudioScrobbler {
            get {
                return ((bool)(this["AudioScrobbler"]));
            }
            set {
                this["AudioScrobbler"] = value;
            }
        }
    }
}
