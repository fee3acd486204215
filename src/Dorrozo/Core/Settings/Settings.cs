/*
 * Stores the application's settings as named text values through RegistryHelper and converts them
 * to and from a Settings object. SettingKeys supplies each key name. GetSettings reads all fifteen
 * keys into a fresh object on every call, and UpdateSettings writes all fifteen back, so the
 * stored text is the only shared state. GetSetting and UpdateSetting wrap these two for a single
 * value: the first projects from a full read, and the second does a full read, applies a change
 * and then does a full write.
 */
using System;
using Dorrozo.Core.Helpers;

namespace Dorrozo.Core.Settings
{
    /// <summary>
    /// Ten string and five bool properties; the bools are stored as the text true or false.
    /// </summary>
    public class Settings
    {
        public string LisansAnahtari { get; set; }
        public string Lisans { get; set; }
        public string FirmaAdi { get; set; }
        public string Tema { get; set; }
        public string TeraziComPort { get; set; }
        public bool TeraziAnaEkraniAktif { get; set; }
        public string ConnectionString { get; set; }
        public string PatronEkraniKullaniciNo { get; set; }
        public string Dil { get; set; }
        public bool CallerIdKullan { get; set; }
        public bool InposEntegrasyonu { get; set; }
        public bool UyarıSmsiGonder { get; set; }
        public string UyariSmsNumarasi { get; set; }
        public string IkinciTeraziComPort { get; set; }
        public bool HuginEntegrasyonu { get; set; }
    }

    /// <summary>
    /// nameof makes each key equal to its field name, so renaming a field changes the key it reads
    /// and writes, and values stored under the old name are no longer seen. UyarıSmsiGonder keeps
    /// its dotless ı in the key.
    /// </summary>
    public static class SettingKeys
    {
        public static string LisansAnahtari = nameof(LisansAnahtari);
        public static string Lisans = nameof(Lisans);
        public static string FirmaAdi = nameof(FirmaAdi);
        public static string Tema = nameof(Tema);
        public static string TeraziComPort = nameof(TeraziComPort);
        public static string TeraziAnaEkraniAktif = nameof(TeraziAnaEkraniAktif);
        public static string ConnectionString = nameof(ConnectionString);
        public static string PatronEkraniKullaniciNo = nameof(PatronEkraniKullaniciNo);
        public static string Dil = nameof(Dil);
        public static string CallerIdKullan = nameof(CallerIdKullan);
        public static string InposEntegrasyonu = nameof(InposEntegrasyonu);
        public static string UyarıSmsiGonder = nameof(UyarıSmsiGonder);
        public static string UyariSmsNumarasi = nameof(UyariSmsNumarasi);
        public static string IkinciTeraziComPort = nameof(IkinciTeraziComPort);
        public static string HuginEntegrasyonu = nameof(HuginEntegrasyonu);
    }

    public static class SettingsManager
    {
        public static Settings GetSettings()
        {
            // Strings are requested with a single space as the default, Tema with a fixed theme
            // name and the bools with "false". Convert.ToBoolean accepts only true or false text,
            // ignoring case and surrounding spaces, so any other stored value throws
            // FormatException and the whole read fails.
            return new Settings
            {
                ConnectionString = RegistryHelper.GetValue(SettingKeys.ConnectionString, " "),
                FirmaAdi = RegistryHelper.GetValue(SettingKeys.FirmaAdi, " "),
                LisansAnahtari = RegistryHelper.GetValue(SettingKeys.LisansAnahtari, " "),
                Lisans = RegistryHelper.GetValue(SettingKeys.Lisans, " "),
                Tema = RegistryHelper.GetValue(SettingKeys.Tema, "VS2010"),
                TeraziAnaEkraniAktif = Convert.ToBoolean(RegistryHelper.GetValue(SettingKeys.TeraziAnaEkraniAktif, "false")),
                TeraziComPort = RegistryHelper.GetValue(SettingKeys.TeraziComPort, " "),
                PatronEkraniKullaniciNo = RegistryHelper.GetValue(SettingKeys.PatronEkraniKullaniciNo, " "),
                Dil = RegistryHelper.GetValue(SettingKeys.Dil, " "),
                CallerIdKullan = Convert.ToBoolean(RegistryHelper.GetValue(SettingKeys.CallerIdKullan, "false")),
                InposEntegrasyonu = Convert.ToBoolean(RegistryHelper.GetValue(SettingKeys.InposEntegrasyonu, "false")),
                UyarıSmsiGonder = Convert.ToBoolean(RegistryHelper.GetValue(SettingKeys.UyarıSmsiGonder, "false")),
                UyariSmsNumarasi = RegistryHelper.GetValue(SettingKeys.UyariSmsNumarasi, " "),
                IkinciTeraziComPort = RegistryHelper.GetValue(SettingKeys.IkinciTeraziComPort, " "),
                HuginEntegrasyonu = Convert.ToBoolean(RegistryHelper.GetValue(SettingKeys.HuginEntegrasyonu, "false")),
            };
        }

        /// <summary>
        /// Each call performs a full GetSettings read and then applies the selector; for example,
        /// GetSetting(s =&gt; s.Dil) returns only Dil.
        /// </summary>
        public static T GetSetting<T>(Func<Settings, T> getAction)
        {
            return getAction(GetSettings());
        }

        /// <summary>
        /// Keys are written in the order shown, so if a write throws, the keys before it are
        /// already stored and the rest keep their old values. Null or empty strings are stored as a
        /// single space, so reading them back gives " " rather than null or empty. An empty Tema is
        /// stored as a space, not as the theme name GetSettings uses as its default. The result is
        /// always true.
        /// </summary>
        public static bool UpdateSettings(Settings settings)
        {
            RegistryHelper.SetValue(SettingKeys.LisansAnahtari, string.IsNullOrEmpty(settings.LisansAnahtari) ? " " : settings.LisansAnahtari);
            RegistryHelper.SetValue(SettingKeys.Lisans, string.IsNullOrEmpty(settings.Lisans) ? " " : settings.Lisans);
            RegistryHelper.SetValue(SettingKeys.FirmaAdi, string.IsNullOrEmpty(settings.FirmaAdi) ? " " : settings.FirmaAdi);
            RegistryHelper.SetValue(SettingKeys.Tema, string.IsNullOrEmpty(settings.Tema) ? " " : settings.Tema);
            RegistryHelper.SetValue(SettingKeys.TeraziComPort, string.IsNullOrEmpty(settings.TeraziComPort) ? " " : settings.TeraziComPort);
            // Bools are written as lowercase true or false, which Convert.ToBoolean reads back.
            RegistryHelper.SetValue(SettingKeys.TeraziAnaEkraniAktif, settings.TeraziAnaEkraniAktif ? "true" : "false");
            RegistryHelper.SetValue(SettingKeys.ConnectionString, string.IsNullOrEmpty(settings.ConnectionString) ? " " : settings.ConnectionString);
            RegistryHelper.SetValue(SettingKeys.PatronEkraniKullaniciNo, string.IsNullOrEmpty(settings.PatronEkraniKullaniciNo) ? " " : settings.PatronEkraniKullaniciNo);
            RegistryHelper.SetValue(SettingKeys.Dil, string.IsNullOrEmpty(settings.Dil) ? " " : settings.Dil);
            RegistryHelper.SetValue(SettingKeys.CallerIdKullan, settings.CallerIdKullan ? "true" : "false");
            RegistryHelper.SetValue(SettingKeys.InposEntegrasyonu, settings.InposEntegrasyonu ? "true" : "false");
            RegistryHelper.SetValue(SettingKeys.UyarıSmsiGonder, settings.UyarıSmsiGonder ? "true" : "false");
            RegistryHelper.SetValue(SettingKeys.UyariSmsNumarasi, string.IsNullOrEmpty(settings.UyariSmsNumarasi) ? " " : settings.UyariSmsNumarasi);
            RegistryHelper.SetValue(SettingKeys.IkinciTeraziComPort, string.IsNullOrEmpty(settings.IkinciTeraziComPort) ? " " : settings.IkinciTeraziComPort);
            RegistryHelper.SetValue(SettingKeys.HuginEntegrasyonu, settings.HuginEntegrasyonu ? "true" : "false");
            return true;
        }

        /// <summary>
        /// This is a read-modify-write: all fifteen keys are rewritten even when the action changes
        /// only one. UpdateSetting(s =&gt; s.Dil = x) also rewrites every other key with the values
        /// just read.
        /// </summary>
        public static bool UpdateSetting(Action<Settings> updateAction)
        {
            Settings settings = GetSettings();
            updateAction(settings);
            return UpdateSettings(settings);
        }
    }
}
