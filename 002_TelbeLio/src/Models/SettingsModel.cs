/*
 * Root settings object with an active flag and one settings group per feature. Each group is
 * created at construction, so none is null until replaced.
 */
namespace TelbeLio.Models
{
    public class SettingsModel
    {
        public bool PluginActive { get; set; }
        public DDSettingsModel DD { get; set; } = new DDSettingsModel();
        public MBSettingsModel MB { get; set; } = new MBSettingsModel();
        public PBLSettingsModel PBL { get; set; } = new PBLSettingsModel();
        public NoticeSettingModel Notice { get; set; } = new NoticeSettingModel();
    }
}
