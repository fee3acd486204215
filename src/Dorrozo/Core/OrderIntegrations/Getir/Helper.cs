/*
 * Fetches products and orders from a REST service and flattens the JSON into the response models
 * of this namespace. Each method sends one request to an endpoint held in Endpoints, deserializes
 * the body with Newtonsoft.Json, keeps only the getir section and maps it to rows with Turkish
 * names. A failed request or a missing section makes the method return null instead of a list, so
 * callers must tell null (nothing usable) apart from an empty list (a valid response with no
 * items).
 */
using System.Collections.Generic;
using Dorrozo.Core.Helpers;
using Newtonsoft.Json;

namespace Dorrozo.Core.OrderIntegrations.Getir
{
    public static class Helper
    {
        /// <summary>
        /// These are plain static fields rather than constants, so they can be reassigned at run
        /// time, and each call reads the value current at that moment.
        /// </summary>
        public static class Endpoints
        {
            public static string urunler = "http://localhost:3000/urunler";
            public static string siparisler = "http://localhost:3000/siparisler";
        }

        public static List<UrunlerResponseModal> GetGetirProducts()
        {
            List<UrunlerResponseModal> urunlerResponseModal = new List<UrunlerResponseModal>();
            // A single GET; an unsuccessful response ends the method with null before any parsing.
            var response = RestHelper.RSGet(Endpoints.urunler, null);
            if (response.IsSuccessful == false)
                return null;
            // Only the getir section is read; the other top-level sections are deserialized as
            // untyped objects and ignored.
            UrunlerModal urunBilgileri = JsonConvert.DeserializeObject<UrunlerModal>(response.Content);
            // Missing getir data or categories gives null, while an empty categories array gives
            // an empty list.
            if (urunBilgileri.getir == null || urunBilgileri.getir.productCategories == null) return null;
            // Categories and their products are flattened into one row per product, with the
            // category id and Turkish name repeated on each row. Two categories holding three and
            // one products give four rows, in response order.
            foreach (var kategori in urunBilgileri.getir.productCategories)
            {
                foreach (var urun in kategori.products)
                {
                    urunlerResponseModal.Add(new UrunlerResponseModal
                    {
                        UrunKategorisiId = kategori.id,
                        UrunId = urun.id,
                        UrunKategorisiAdi = kategori.name.tr,
                        UrunAdi = urun.name.tr,
                        Fiyati = urun.price
                    });
                }
            }
            return urunlerResponseModal;
        }

        public static List<SiparislerResponseModal> GetGetirOrders()
        {
            List<SiparislerResponseModal> siparislerResponseModal = new List<SiparislerResponseModal>();
            // Orders are fetched with a POST whose body argument is null; as with products, an
            // unsuccessful response returns null.
            var response = RestHelper.RSPost(Endpoints.siparisler, null);
            if (response.IsSuccessful == false)
                return null;
            SiparislerModal siparisBilgileri = JsonConvert.DeserializeObject<SiparislerModal>(response.Content);
            // A missing getir array returns null; an empty one returns an empty list.
            if (siparisBilgileri.getir == null) return null;
            // Each order's products, paymentMethodText and client, and each product's
            // displayInfo.title, are read without null checks. When any of them is absent, a
            // NullReferenceException leaves the method, since nothing here catches it.
            foreach (var siparis in siparisBilgileri.getir)
            {
                // Each order gets its own product list, built before the order row so it can be
                // attached whole.
                List<SiparisUrunu> siparisUrunleri = new List<SiparisUrunu>();
                foreach (var urun in siparis.products)
                {
                    // The unit price keeps its fraction: total 1000 for count 3 gives 333.33. A
                    // count of 0 gives 0.
                    float birimFiyati = urun.count == 0 ? 0 : (float)urun.totalPriceWithOption / urun.count;
                    siparisUrunleri.Add(new SiparisUrunu
                    {
                        BirimFiyati = birimFiyati,
                        Miktari = urun.count,
                        UrunAdi = urun.displayInfo.title.tr,
                        SiparisNotu = urun.note
                    });
                }
                // A new order may have no courier yet, and a client no location or address; those
                // fields are left empty instead of aborting the whole list.
                siparislerResponseModal.Add(new SiparislerResponseModal
                {
                    Id = siparis.id,
                    Durum = siparis.status,
                    KuryeAdi = siparis.courier?.name,
                    OdemeTuruAdi = siparis.paymentMethodText.tr,
                    SiparisNotu = siparis.clientNote,
                    TeslimatTuru = siparis.deliveryType,
                    ToplamTutar = siparis.totalPrice,
                    Musteri = new Musteri
                    {
                        MusteriAdi = siparis.client.name,
                        MusteriTelefonNumarasi = siparis.client.contactPhoneNumber,
                        MusteriKonumu = new MusteriKonumu
                        {
                            latitude = siparis.client.location?.lat ?? 0,
                            longitude = siparis.client.location?.lon ?? 0
                        },
                        TeslimatAdresi = new TeslimatAdresi
                        {
                            Aciklama = siparis.client.deliveryAddress?.description,
                            AdresMetni = siparis.client.deliveryAddress?.address,
                            ApartmanNo = siparis.client.deliveryAddress?.aptNo,
                            Ilce = siparis.client.deliveryAddress?.district,
                            Sehir = siparis.client.deliveryAddress?.city,
                            KapıNo = siparis.client.deliveryAddress?.doorNo,
                            Kat = siparis.client.deliveryAddress?.floor
                        }
                    },
                    SiparisUrunleri = siparisUrunleri,
                    SiparisTarihi = siparis.checkoutDate
                });
            }
            // Orders keep the sequence they had in the response, and status and delivery type are
            // copied as raw integers.
            return siparislerResponseModal;
        }
    }
}
