/*
 * Declares the shapes Newtonsoft.Json fills from the product and order responses, along with the
 * flattened result types the helper returns. The lowercase-property classes mirror the JSON
 * nesting. An order response holds an array of orders, each with products, client, address,
 * location, courier and localized texts, and a product response holds categories with their
 * products. The Turkish-named classes carry only the fields the helper maps: localized texts are
 * reduced to their tr value, and absent nested parts are left as null or zero. Every class is a
 * settable property bag with no logic.
 */
using System;
using System.Collections.Generic;

namespace Dorrozo.Core.OrderIntegrations.Getir
{
    /// <summary>
    /// This is the top-level order payload. Only getir is mapped, and the three object-typed
    /// siblings accept whatever JSON they hold without a model.
    /// </summary>
    public class SiparislerModal
    {
        public SiparislerGetir[] getir { get; set; }
        public object yemeksepeti { get; set; }
        public object migrosyemek { get; set; }
        public object trendyemek { get; set; }
    }

    /// <summary>
    /// One order as received; status and deliveryType are integer codes passed on unchanged to
    /// Durum and TeslimatTuru.
    /// </summary>
    public class SiparislerGetir
    {
        public string id { get; set; }
        public int status { get; set; }
        public string clientNote { get; set; }
        public int deliveryType { get; set; }
        public float totalPrice { get; set; }
        public DateTime checkoutDate { get; set; }
        public Paymentmethodtext paymentMethodText { get; set; }
        /// <summary>
        /// Null when the payload has no courier, in which case the helper leaves KuryeAdi null.
        /// </summary>
        public Courier courier { get; set; }
        public SiparislerProduct[] products { get; set; }
        public Client client { get; set; }
    }

    public class Courier
    {
        public string name { get; set; }
    }

    public class SiparislerProduct
    {
        public int count { get; set; }
        /// <summary>
        /// This is the integer total for all units of the line, not the unit price; the helper
        /// divides it by count.
        /// </summary>
        public int totalPriceWithOption { get; set; }
        public string note { get; set; }
        public Displayinfo displayInfo { get; set; }
    }

    public class Client
    {
        public string name { get; set; }
        public string contactPhoneNumber { get; set; }
        public Location location { get; set; }
        /// <summary>
        /// location and deliveryAddress may each be absent: the helper turns a missing location
        /// into 0, 0 and a missing address into all-null address fields.
        /// </summary>
        public Deliveryaddress deliveryAddress { get; set; }
    }

    public class Deliveryaddress
    {
        public string description { get; set; }
        public string address { get; set; }
        public string aptNo { get; set; }
        public string district { get; set; }
        public string city { get; set; }
        public string doorNo { get; set; }
        public string floor { get; set; }
    }

    public class Location
    {
        /// <summary>
        /// Single-precision floats keep about seven significant digits, so a latitude near 41 is
        /// held to roughly 0.000004 degrees.
        /// </summary>
        public float lat { get; set; }
        public float lon { get; set; }
    }

    public class Location1
    {
        public float lat { get; set; }
        public float lon { get; set; }
    }

    public class Restaurant
    {
        public string id { get; set; }
    }

    /// <summary>
    /// Both languages are deserialized, but the helper copies only tr into OdemeTuruAdi.
    /// </summary>
    public class Paymentmethodtext
    {
        public string en { get; set; }
        public string tr { get; set; }
    }

    public class SiparislerName
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    /// <summary>
    /// Only title reaches the result; options is not copied into SiparisUrunu.
    /// </summary>
    public class Displayinfo
    {
        public Title title { get; set; }
        public Options options { get; set; }
    }

    public class Title
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    public class Options
    {
        public object[] tr { get; set; }
        public object[] en { get; set; }
    }

    /// <summary>
    /// The flattened order returned by GetGetirOrders, one per order in response order; KuryeAdi is
    /// null when the order has no courier.
    /// </summary>
    public class SiparislerResponseModal
    {
        public string Id { get; set; }
        public int Durum { get; set; }
        public Musteri Musteri { get; set; }
        public string KuryeAdi { get; set; }
        public string SiparisNotu { get; set; }
        public float ToplamTutar { get; set; }
        public int TeslimatTuru { get; set; }
        public string OdemeTuruAdi { get; set; }
        public List<SiparisUrunu> SiparisUrunleri { get; set; }
        public DateTime SiparisTarihi { get; set; }
    }

    public class Musteri
    {
        public string MusteriAdi { get; set; }
        public string MusteriTelefonNumarasi { get; set; }
        public MusteriKonumu MusteriKonumu { get; set; }
        public TeslimatAdresi TeslimatAdresi { get; set; }
    }

    /// <summary>
    /// Here 0, 0 means the order had no location, not a real place.
    /// </summary>
    public class MusteriKonumu
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
    }

    /// <summary>
    /// Every field is null when the order had no delivery address.
    /// </summary>
    public class TeslimatAdresi
    {
        public string AdresMetni { get; set; }
        public string ApartmanNo { get; set; }
        public string Kat { get; set; }
        /// <summary>
        /// The name contains a dotless ı, so every reference must spell it that way.
        /// </summary>
        public string KapıNo { get; set; }
        public string Sehir { get; set; }
        public string Ilce { get; set; }
        public string Aciklama { get; set; }
    }

    /// <summary>
    /// BirimFiyati holds the total price divided by count with its fraction, so BirimFiyati
    /// times Miktari gives the order line total.
    /// </summary>
    public class SiparisUrunu
    {
        public int Miktari { get; set; }
        public string UrunAdi { get; set; }
        /// <summary>
        /// Because of float division, multiplying by Miktari only approximately restores the
        /// integer total: 1000 over 3 is stored as 333.33334, not an exact third.
        /// </summary>
        public float BirimFiyati { get; set; }
        public string SiparisNotu { get; set; }
    }

    /// <summary>
    /// This is the top-level product payload. Only getir is mapped, and a null getir makes the
    /// helper return null.
    /// </summary>
    public class UrunlerModal
    {
        public Getir getir { get; set; }
        public object yemeksepeti { get; set; }
        public object migrosyemek { get; set; }
        public object trendyemek { get; set; }
    }

    public class Getir
    {
        public Productcategory[] productCategories { get; set; }
    }

    /// <summary>
    /// Each of this category's products becomes a separate UrunlerResponseModal row carrying this
    /// id and the Turkish name.
    /// </summary>
    public class Productcategory
    {
        public string id { get; set; }
        public Name name { get; set; }
        public Product[] products { get; set; }
    }

    /// <summary>
    /// price is copied unchanged into Fiyati.
    /// </summary>
    public class Product
    {
        public string id { get; set; }
        public Name1 name { get; set; }
        public float price { get; set; }
    }

    public class Name
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    /// <summary>
    /// Has the same shape as Name: categories use Name and products use Name1, and only tr is read
    /// in both.
    /// </summary>
    public class Name1
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    public class Description
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    public class Optioncategory
    {
        public string id { get; set; }
        public Name2 name { get; set; }
        public int minCount { get; set; }
        public int maxCount { get; set; }
        public bool removeToppings { get; set; }
        public int weight { get; set; }
        public int status { get; set; }
        public Option[] options { get; set; }
    }

    public class Name2
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    public class Name3
    {
        public string tr { get; set; }
        public string en { get; set; }
    }

    public class Option
    {
        public Name3 name { get; set; }
    }

    /// <summary>
    /// One flat row per product, with its category's id and Turkish name repeated, so two products
    /// in one category give two rows with the same category fields.
    /// </summary>
    public class UrunlerResponseModal
    {
        public string UrunKategorisiId { get; set; }
        public string UrunId { get; set; }
        public string UrunKategorisiAdi { get; set; }
        public string UrunAdi { get; set; }
        public float Fiyati { get; set; }

    }

}
