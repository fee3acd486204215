/*
 * Tests the Getir Helper against a one-shot HTTP server on localhost:3000. Sun serves the first
 * request it receives with a canned status and JSON body on a background task, while the Helper
 * call runs on the test thread. It returns the Helper's result together with the request's method
 * and path. The tests pin down the request routes and the flattening of categories into product
 * rows. They also check how order, customer, address and line fields are mapped, that a missing
 * getir section or a failing status gives null, and that null nested objects are tolerated.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Dorrozo.Core.OrderIntegrations.Getir;
using Xunit;

namespace Dorrozo.Core.Tests
{
    public class GetirHelperTests
    {
        // localhost:3000'de tek bir isteğe verilen cevabı döner; Helper'ın sonucunu ve gelen isteği verir
        private static Tuple<T, string> Sun<T>(int durum, string govde, Func<T> cagri)
        {
            // Disposing the listener at the end of the using block frees port 3000 for the next
            // call. Every call binds that same port, so calls must not overlap.
            using (var dinleyici = new HttpListener())
            {
                dinleyici.Prefixes.Add("http://localhost:3000/");
                dinleyici.Start();
                // GetContext blocks until a request arrives, so it runs on a separate task while
                // cagri sends the request.
                var istek = Task.Run(() =>
                {
                    var baglam = dinleyici.GetContext();
                    var bayt = Encoding.UTF8.GetBytes(govde);
                    baglam.Response.StatusCode = durum;
                    baglam.Response.ContentType = "application/json; charset=utf-8";
                    baglam.Response.OutputStream.Write(bayt, 0, bayt.Length);
                    baglam.Response.Close();
                    // This yields, for example, "GET /urunler", which the tests compare against
                    // the route they expect.
                    return baglam.Request.HttpMethod + " " + baglam.Request.Url.AbsolutePath;
                });
                var sonuc = cagri();
                // Result waits until the listener task has served exactly one request. If the
                // Helper sent no request, the wait would not end.
                return Tuple.Create(sonuc, istek.Result);
            }
        }

        [Fact]
        public void UrunlerKategorileriyleDuzListelenir()
        {
            var cevap = Sun(200, @"{""getir"":{""productCategories"":[
                {""id"":""k1"",""name"":{""tr"":""Tatlılar"",""en"":""Desserts""},""products"":[
                    {""id"":""u1"",""name"":{""tr"":""Künefe"",""en"":""Kunefe""},""price"":120.5},
                    {""id"":""u2"",""name"":{""tr"":""Sütlaç"",""en"":""Rice pudding""},""price"":80}]},
                {""id"":""k2"",""name"":{""tr"":""İçecekler"",""en"":""Drinks""},""products"":[
                    {""id"":""u3"",""name"":{""tr"":""Şalgam"",""en"":""Turnip juice""},""price"":30}]}]},
                ""yemeksepeti"":null,""migrosyemek"":null,""trendyemek"":null}", Helper.GetGetirProducts);

            // Products are fetched with GET on /urunler.
            Assert.Equal("GET /urunler", cevap.Item2);
            var urunler = cevap.Item1;
            // Two categories with two and one products flatten to three rows, and each row repeats
            // its category's id and name.
            Assert.Equal(3, urunler.Count);
            Assert.Equal(new[] { "k1", "k1", "k2" }, urunler.Select(u => u.UrunKategorisiId));
            Assert.Equal(new[] { "u1", "u2", "u3" }, urunler.Select(u => u.UrunId));
            Assert.Equal(new[] { "Tatlılar", "Tatlılar", "İçecekler" }, urunler.Select(u => u.UrunKategorisiAdi));
            // Product and category names come from the "tr" field, not "en".
            Assert.Equal(new[] { "Künefe", "Sütlaç", "Şalgam" }, urunler.Select(u => u.UrunAdi));
            // The integer prices 80 and 30 are read into the float Fiyati as 80f and 30f.
            Assert.Equal(new[] { 120.5f, 80f, 30f }, urunler.Select(u => u.Fiyati));
        }

        [Fact]
        public void GetirBolumuYoksaNullDoner()
        {
            // A null getir section yields null, not an empty list, for both products and orders.
            Assert.Null(Sun(200, @"{""getir"":null,""yemeksepeti"":null}", Helper.GetGetirProducts).Item1);
            Assert.Null(Sun(200, @"{""getir"":null,""yemeksepeti"":null}", Helper.GetGetirOrders).Item1);
        }

        [Fact]
        public void BasarisizCevapNullDoner()
        {
            // A non-success status yields null whatever the body contains.
            Assert.Null(Sun(500, "{}", Helper.GetGetirProducts).Item1);
            Assert.Null(Sun(404, "{}", Helper.GetGetirOrders).Item1);
        }

        [Fact]
        public void SiparisMusteriAdresVeSatirlariylaGelir()
        {
            var cevap = Sun(200, @"{""getir"":[{""id"":""s1"",""status"":400,""clientNote"":""Zil bozuk"",""deliveryType"":2,
                ""totalPrice"":1050.5,""checkoutDate"":""2026-12-14T19:45:00"",
                ""paymentMethodText"":{""en"":""Cash"",""tr"":""Kapıda Nakit""},""courier"":{""name"":""Oğuz""},
                ""products"":[{""count"":3,""totalPriceWithOption"":1000,""note"":""Bol soğanlı"",
                    ""displayInfo"":{""title"":{""tr"":""İskender"",""en"":""Iskender""},""options"":{""tr"":[],""en"":[]}}}],
                ""client"":{""name"":""Gülşen Çelik"",""contactPhoneNumber"":""+905551112233"",""location"":{""lat"":39.92,""lon"":32.85},
                    ""deliveryAddress"":{""description"":""Bakkalın üstü"",""address"":""Atatürk Bulvarı"",""aptNo"":""Işık Apt."",
                    ""district"":""Çankaya"",""city"":""Ankara"",""doorNo"":""8"",""floor"":""2""}}}],
                ""yemeksepeti"":null,""migrosyemek"":null,""trendyemek"":null}", Helper.GetGetirOrders);

            // Orders are fetched with POST on /siparisler.
            Assert.Equal("POST /siparisler", cevap.Item2);
            var siparis = Assert.Single(cevap.Item1);
            Assert.Equal("s1", siparis.Id);
            // The status number is copied into Durum unchanged.
            Assert.Equal(400, siparis.Durum);
            Assert.Equal("Oğuz", siparis.KuryeAdi);
            // The payment text is taken from its "tr" field.
            Assert.Equal("Kapıda Nakit", siparis.OdemeTuruAdi);
            Assert.Equal("Zil bozuk", siparis.SiparisNotu);
            Assert.Equal(2, siparis.TeslimatTuru);
            Assert.Equal(1050.5f, siparis.ToplamTutar);
            // A checkoutDate with no offset comes back as a DateTime with the same clock time.
            Assert.Equal(new DateTime(2026, 12, 14, 19, 45, 0), siparis.SiparisTarihi);
            Assert.Equal("Gülşen Çelik", siparis.Musteri.MusteriAdi);
            Assert.Equal("+905551112233", siparis.Musteri.MusteriTelefonNumarasi);
            // client.location lat and lon map to MusteriKonumu.latitude and longitude as floats.
            Assert.Equal(39.92f, siparis.Musteri.MusteriKonumu.latitude);
            Assert.Equal(32.85f, siparis.Musteri.MusteriKonumu.longitude);
            var adres = siparis.Musteri.TeslimatAdresi;
            Assert.Equal(new[] { "Bakkalın üstü", "Atatürk Bulvarı", "Işık Apt.", "Çankaya", "Ankara", "8", "2" },
                new[] { adres.Aciklama, adres.AdresMetni, adres.ApartmanNo, adres.Ilce, adres.Sehir, adres.KapıNo, adres.Kat });
            var satir = Assert.Single(siparis.SiparisUrunleri);
            Assert.Equal(3, satir.Miktari);
            // The unit price is totalPriceWithOption divided by count. Here 1000 over 3 is
            // expected to equal exactly 1000f / 3, roughly 333.33.
            Assert.Equal(1000f / 3, satir.BirimFiyati);
            Assert.Equal("İskender", satir.UrunAdi);
            Assert.Equal("Bol soğanlı", satir.SiparisNotu);
        }

        [Fact]
        public void KuryesiVeAdresiOlmayanSiparisListeyiDurdurmaz()
        {
            // The first order has a null courier, location and address, while the second has all
            // three. Both orders must still appear in the list.
            var siparisler = Sun(200, @"{""getir"":[
                {""id"":""s1"",""paymentMethodText"":{""tr"":""Nakit""},""courier"":null,""products"":[],
                    ""client"":{""name"":""Ayşe"",""location"":null,""deliveryAddress"":null}},
                {""id"":""s2"",""paymentMethodText"":{""tr"":""Nakit""},""courier"":{""name"":""Oğuz""},""products"":[],
                    ""client"":{""name"":""Can"",""location"":{""lat"":41,""lon"":29},""deliveryAddress"":{""city"":""İzmir""}}}]}",
                Helper.GetGetirOrders).Item1;

            Assert.Equal(new[] { "s1", "s2" }, siparisler.Select(s => s.Id));
            // A null courier gives a null KuryeAdi instead of an exception.
            Assert.Null(siparisler[0].KuryeAdi);
            // A null deliveryAddress still yields a TeslimatAdresi object whose fields are null.
            Assert.Null(siparisler[0].Musteri.TeslimatAdresi.Sehir);
            // A null location leaves latitude at 0.
            Assert.Equal(0f, siparisler[0].Musteri.MusteriKonumu.latitude);
            Assert.Equal("Oğuz", siparisler[1].KuryeAdi);
            Assert.Equal("İzmir", siparisler[1].Musteri.TeslimatAdresi.Sehir);
        }
    }
}
