/*
 * Tests SettingsManager against the real current-user Dorrozo registry key. Each test first
 * deletes that key so it starts from defaults. The tests check that every property round-trips,
 * that UpdateSetting changes one field only, which defaults appear when the key is missing, that
 * stored empty strings are kept, and that a malformed flag throws.
 */
using System;
using Dorrozo.Core.Settings;
using Microsoft.Win32;
using Xunit;

namespace Dorrozo.Core.Tests
{
    public class SettingsTests
    {
        private static void AnahtariSil()
        {
            // Passing false makes the delete do nothing when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Dorrozo", false);
        }

        [Fact]
        public void TumAlanlarKaydedilipGeriOkunur()
        {
            AnahtariSil();
            // Every property gets a non-default value, including non-ASCII text. The loop below
            // therefore catches any field that is not saved or not read back.
            var yeni = new Settings.Settings
            {
                LisansAnahtari = "ANAHTAR-1",
                Lisans = "lisans-metni",
                FirmaAdi = "Şişçi Ğüzel Çörek İÖ",
                Tema = "Office 2019",
                TeraziComPort = "COM3",
                TeraziAnaEkraniAktif = true,
                ConnectionString = "Server=.;Database=Dorrozo;",
                PatronEkraniKullaniciNo = "17",
                Dil = "tr-TR",
                CallerIdKullan = true,
                InposEntegrasyonu = true,
                UyarıSmsiGonder = true,
                UyariSmsNumarasi = "05550000000",
                IkinciTeraziComPort = "COM4",
                HuginEntegrasyonu = true
            };

            Assert.True(SettingsManager.UpdateSettings(yeni));
            var okunan = SettingsManager.GetSettings();

            // Reflection compares every public property, so a property added to Settings is
            // covered without editing this test.
            foreach (var ozellik in typeof(Settings.Settings).GetProperties())
            {
                Assert.Equal(ozellik.GetValue(yeni), ozellik.GetValue(okunan));
            }
        }

        [Fact]
        public void UpdateSettingYalnizcaBirAlaniDegistirir()
        {
            AnahtariSil();
            SettingsManager.UpdateSettings(new Settings.Settings { FirmaAdi = "Eski Büfe", Dil = "tr-TR", CallerIdKullan = true });

            SettingsManager.UpdateSetting(s => s.FirmaAdi = "Yeni Büfe");

            Assert.Equal("Yeni Büfe", SettingsManager.GetSetting(s => s.FirmaAdi));
            Assert.Equal("tr-TR", SettingsManager.GetSetting(s => s.Dil));
            // The untouched Dil and CallerIdKullan values survive the single-field update.
            Assert.True(SettingsManager.GetSetting(s => s.CallerIdKullan));
        }

        [Fact]
        public void AnahtarYoksaVarsayilanlarGelir()
        {
            AnahtariSil();

            var ayarlar = SettingsManager.GetSettings();

            // With no key present, Tema defaults to "VS2010", the string fields to a single space,
            // and the flags to false.
            Assert.Equal("VS2010", ayarlar.Tema);
            Assert.Equal(" ", ayarlar.FirmaAdi);
            Assert.Equal(" ", ayarlar.ConnectionString);
            Assert.False(ayarlar.TeraziAnaEkraniAktif);
            Assert.False(ayarlar.HuginEntegrasyonu);
        }

        [Fact]
        public void BosKaydedilenVarsayilanaDonmez()
        {
            AnahtariSil();
            SettingsManager.UpdateSettings(new Settings.Settings { FirmaAdi = "", Tema = "" });

            var ayarlar = SettingsManager.GetSettings();

            // Trim accepts an empty or all-space FirmaAdi. Tema's default "VS2010" would fail the
            // next assert, so that assert shows a stored empty string is not replaced by the
            // default.
            Assert.Equal("", ayarlar.FirmaAdi.Trim());
            Assert.Equal("", ayarlar.Tema.Trim());
        }

        [Fact]
        public void GecersizBayrakOkumayiBozar()
        {
            AnahtariSil();
            using (var anahtar = Registry.CurrentUser.CreateSubKey(@"Software\Dorrozo"))
            {
                // The raw value is written directly, bypassing the manager. GetSettings is then
                // expected to throw FormatException rather than fall back to false.
                anahtar.SetValue("CallerIdKullan", "evet");
            }

            Assert.Throws<FormatException>(() => SettingsManager.GetSettings());
        }
    }
}
