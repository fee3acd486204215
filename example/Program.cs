/*
 * Runs the core library once per job in five numbered steps, printing each result. It stores one
 * setting in the registry-backed store and reads it back, then writes integers to a temp file and
 * reads them back. It then prints the Getir products and orders that Helper fetches, and the names
 * of the Views scripts. The steps share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorrozo.Core.Helpers;
using Dorrozo.Core.Managers;
using Dorrozo.Core.OrderIntegrations.Getir;
using Dorrozo.Core.Settings;

// Plays the point-of-sale program that calls Dorrozo.Core, once for each job.
class Program
{
    static void Main()
    {
        Console.WriteLine("1. Ayarlar");
        // UpdateSetting applies the lambda to the stored settings and saves them back, so the
        // other stored fields keep their values.
        SettingsManager.UpdateSetting(s => s.FirmaAdi = "Öztürk Döner Salonu");
        Console.WriteLine("   FirmaAdi: " + SettingsManager.GetSetting(s => s.FirmaAdi));

        Console.WriteLine("2. FileManager<int>");
        // The file sits at a fixed name in the temp folder, so every run reuses it.
        var dosya = new FileManager<int>(Path.Combine(Path.GetTempPath(), "dorrozo-ornek.txt"));
        // CreateFile replaces any earlier content and WriteLines appends. The file ends as 10, 20,
        // 30, 40, and that is what ReadAllLines prints.
        dosya.CreateFile(new List<int> { 10, 20 });
        dosya.WriteLines(new List<int> { 30, 40 });
        Console.WriteLine("   ReadAllLines: " + string.Join(", ", dosya.ReadAllLines()));

        Console.WriteLine("3. Getir ürünleri");
        foreach (var u in Helper.GetGetirProducts())
            Console.WriteLine($"   {u.UrunKategorisiId} {u.UrunKategorisiAdi} / {u.UrunId} {u.UrunAdi}: {u.Fiyati}");

        Console.WriteLine("4. Getir siparişleri");
        foreach (var s in Helper.GetGetirOrders())
        {
            // When the order has no delivery address, TeslimatAdresi is still an object with null
            // fields, so this line prints blanks instead of failing.
            Console.WriteLine($"   {s.Id} {s.SiparisTarihi:yyyy-MM-dd HH:mm} {s.Musteri.MusteriAdi} ({s.Musteri.MusteriTelefonNumarasi}), "
                + $"{s.Musteri.TeslimatAdresi.AdresMetni} {s.Musteri.TeslimatAdresi.Ilce}/{s.Musteri.TeslimatAdresi.Sehir}, "
                + $"kurye {s.KuryeAdi}, {s.OdemeTuruAdi}, toplam {s.ToplamTutar}");
            foreach (var u in s.SiparisUrunleri)
                Console.WriteLine($"     {u.Miktari} x {u.UrunAdi} @ {u.BirimFiyati} {u.SiparisNotu}");
        }

        Console.WriteLine("5. Views");
        // The keys are the names of the public static string fields of Views.
        foreach (var ad in Views.GetStaticPropertyValues().Keys)
            Console.WriteLine("   " + ad);
    }
}
