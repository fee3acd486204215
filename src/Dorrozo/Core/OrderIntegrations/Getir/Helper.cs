using System.Collections.Generic;
using Dorrozo.Core.Helpers;
using Newtonsoft.Json;

namespace Dorrozo.Core.OrderIntegrations.Getir
{
    /// <summary>
    /// Reads the Getir section of the gateway's menu and orders and flattens it into the response
    /// models.
    /// </summary>
    public static class Helper
    {
        public static class Endpoints
        {
            public static string urunler = "http://localhost:3000/urunler";
            public static string siparisler = "http://localhost:3000/siparisler";
        }

        /// <summary>
        /// Returns null when the request fails or the getir section or its categories are absent,
        /// and an empty list when categories exist but have no products.
        /// </summary>
        public static List<UrunlerResponseModal> GetGetirProducts()
        {
            List<UrunlerResponseModal> urunlerResponseModal = new List<UrunlerResponseModal>();
            var response = RestHelper.RSGet(Endpoints.urunler, null);
            if (response.IsSuccessful == false)
                return null;
            UrunlerModal urunBilgileri = JsonConvert.DeserializeObject<UrunlerModal>(response.Content);
            // Only the top levels are checked; a category with null products or null name throws
            // NullReferenceException in the loops below.
            if (urunBilgileri.getir == null || urunBilgileri.getir.productCategories == null) return null;
            foreach (var item in urunBilgileri.getir.productCategories)
            {
                foreach (var item2 in item.products)
                {
                    urunlerResponseModal.Add(new UrunlerResponseModal
                    {
                        UrunKategorisiId = item.id,
                        UrunId = item2.id,
                        UrunKategorisiAdi = item.name.tr,
                        UrunAdi = item2.name.tr,
                        Fiyati = item2.price
                    });
                }
            }
            return urunlerResponseModal;
        }

        /// <summary>
        /// The orders endpoint is called with POST and no body. Returns null on failure or when
        /// getir is absent.
        /// </summary>
        public static List<SiparislerResponseModal> GetGetirOrders()
        {
            List<SiparislerResponseModal> siparislerResponseModal = new List<SiparislerResponseModal>();
            var response = RestHelper.RSPost(Endpoints.siparisler, null);
            if (response.IsSuccessful == false)
                return null;
            SiparislerModal siparisBilgileri = JsonConvert.DeserializeObject<SiparislerModal>(response.Content);
            if (siparisBilgileri.getir == null) return null;
            foreach (var item in siparisBilgileri.getir)
            {
                List<SiparisUrunu> siparisUrunleri = new List<SiparisUrunu>();
                foreach (var item2 in item.products)
                {
                    // The unit price keeps its fraction: total 1000 for count 3 gives 333.33. A
                    // count of 0 gives 0.
                    float birimFiyati = item2.count == 0 ? 0 : (float)item2.totalPriceWithOption / item2.count;
                    siparisUrunleri.Add(new SiparisUrunu
                    {
                        BirimFiyati = birimFiyati,
                        Miktari = item2.count,
                        UrunAdi = item2.displayInfo.title.tr,
                        SiparisNotu = item2.note
                    });
                }
                // A new order may have no courier yet, and a client no location or address; those
                // fields are left empty instead of aborting the whole list.
                siparislerResponseModal.Add(new SiparislerResponseModal
                {
                    Id = item.id,
                    Durum = item.status,
                    KuryeAdi = item.courier?.name,
                    OdemeTuruAdi = item.paymentMethodText.tr,
                    SiparisNotu = item.clientNote,
                    TeslimatTuru = item.deliveryType,
                    ToplamTutar = item.totalPrice,
                    Musteri = new Musteri
                    {
                        MusteriAdi = item.client.name,
                        MusteriTelefonNumarasi = item.client.contactPhoneNumber,
                        MusteriKonumu = new MusteriKonumu
                        {
                            latitude = item.client.location?.lat ?? 0,
                            longitude = item.client.location?.lon ?? 0
                        },
                        TeslimatAdresi = new TeslimatAdresi
                        {
                            Aciklama = item.client.deliveryAddress?.description,
                            AdresMetni = item.client.deliveryAddress?.address,
                            ApartmanNo = item.client.deliveryAddress?.aptNo,
                            Ilce = item.client.deliveryAddress?.district,
                            Sehir = item.client.deliveryAddress?.city,
                            KapıNo = item.client.deliveryAddress?.doorNo,
                            Kat = item.client.deliveryAddress?.floor
                        }
                    },
                    SiparisUrunleri = siparisUrunleri,
                    SiparisTarihi = item.checkoutDate
                });
            }
            return siparislerResponseModal;
        }
    }
}
