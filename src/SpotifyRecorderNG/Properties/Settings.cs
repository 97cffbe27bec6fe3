using System.ComponentModel;
using System.Configuration;

namespace SpotifyRecorderNG.Properties {

    internal sealed partial class Settings {

        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }

        /// <summary>
        /// Mono saves a setting that still holds its default as empty text, which reads back as ""
        /// at the next start. Assigning each value once more makes it saved as it is.
        /// </summary>
        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
            foreach (SettingsProperty oProperty in this.Properties) {
                this[oProperty.Name] = this[oProperty.Name];
            }
        }
    }
}
