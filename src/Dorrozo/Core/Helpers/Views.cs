/*
 * Holds SQL Server CREATE VIEW and CREATE PROCEDURE texts as public static string fields, plus a
 * reflection method that gathers every public static field of the declaring class into a
 * dictionary keyed by field name. The key is the C# field name, not the object name inside the
 * SQL, so SP_StokEkleme maps to a procedure called InsertStokHareket. The views compute a
 * dashboard summary, per-product stock, open tables, cash-box balances and account debt. The
 * procedures produce time-bucketed sales, supplier balances and a set of reports over receipts
 * with FisNoDurumu 14. Most texts count only rows with Durum = 1.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dorrozo.Core.Helpers
{
    /// <summary>
    /// Has no instance state; everything is static. Any public static field added here is picked up
    /// by GetStaticPropertyValues, so it must hold a string or that method throws on its cast.
    /// </summary>
    public class Views
    {
        /// <summary>
        /// Builds a new dictionary on each call, so callers may change the result without touching
        /// the fields. Only fields are read, not properties. Reflection does not promise field
        /// order, so callers must not rely on the order of creation.
        /// </summary>
        public static Dictionary<string, string> GetStaticPropertyValues()
        {
            // Resolves to Views, the class that declares this method, even when the method is
            // reached through a subclass name.
            Type myClassType = MethodBase.GetCurrentMethod().DeclaringType;
            // Public and Static without FlattenHierarchy returns only public static fields
            // declared on Views. Private fields, instance fields and properties are excluded, so a
            // text must be public static to be returned.
            FieldInfo[] fields = myClassType.GetFields(BindingFlags.Public | BindingFlags.Static);

            // Uses the default comparer, so lookups are case-sensitive and must match the field
            // name exactly.
            Dictionary<string, string> staticPropertyValues = new Dictionary<string, string>();

            // Visits every matched field once. Field names are unique within a class, so Add below
            // cannot meet a duplicate key.
            foreach (FieldInfo field in fields)
            {
                // GetValue takes null because the fields are static. The string cast throws
                // InvalidCastException for a non-string value, and a null field is stored as a
                // null value rather than skipped.
                staticPropertyValues.Add(field.Name, (string)field.GetValue(null));
            }
            // The dictionary holds the same string instances as the fields, which is harmless
            // because strings are immutable.
            return staticPropertyValues;
        }
        #region View
        /// <summary>
        /// The CTE derives the business-day start from Ayar's GunSonuSaat and GunSonuDakika. With a
        /// cutoff of 03:30 at 10:15, 615 ≥ 210 minutes, so the day starts today at 03:30. At 02:00,
        /// 120 &lt; 210, so it starts yesterday at 03:30. The comma join repeats every receipt row
        /// for each active Ayar row. With no Ayar row or no receipt in the window, the view returns
        /// no rows. A receipt with several payments fans out over the payment LEFT JOIN, so counts
        /// use COUNT DISTINCT. ToplamSatis adds CariOdeme type 0 and subtracts Masraf for the same
        /// window.
        /// </summary>
        public static string DorrozoBossAnaEkran = @"
CREATE VIEW DorrozoBossAnaEkran AS
WITH BaslangicTarihiHesap AS (
    SELECT 
        CAST(GunSonuSaat AS int) AS GunSonuSaat,
        CAST(GunSonuDakika AS int) AS GunSonuDakika,
        DATEPART(HOUR, GETDATE()) AS SimdikiSaat,
        DATEPART(MINUTE, GETDATE()) AS SimdikiDakika,
        CASE
            WHEN DATEPART(HOUR, GETDATE()) * 60 + DATEPART(MINUTE, GETDATE()) >= CAST(GunSonuSaat AS int) * 60 + CAST(GunSonuDakika AS int)
                THEN DATEADD(MINUTE, CAST(GunSonuDakika AS int), DATEADD(HOUR, CAST(GunSonuSaat AS int), CAST(CAST(GETDATE() AS DATE) AS DATETIME)))
            ELSE DATEADD(DAY, -1, DATEADD(MINUTE, CAST(GunSonuDakika AS int), DATEADD(HOUR, CAST(GunSonuSaat AS int), CAST(CAST(GETDATE() AS DATE) AS DATETIME))))
        END AS BaslangicTarihi
    FROM 
        Ayar where Durum = 1
)
SELECT
    bth.BaslangicTarihi,
    GETDATE() AS BitisTarihi,

    COALESCE(
        SUM(CASE 
                WHEN FisNo.FisNoDurumu = 4 AND OdemeYontemi.OdemeYontemiAdi != 'Cari' AND FisNo.Durum = 1 AND OdemeYontemiAdi NOT IN ('Dolar', 'Euro', 'Pound') THEN Odeme.Miktar 
                ELSE 0 
            END)
        + COALESCE((SELECT SUM(Tutar) 
                    FROM CariOdeme 
                    WHERE Durum = 1 AND CariOdemeTuru = 0 AND KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()), 0)
        - COALESCE((SELECT SUM(MasrafTutari) 
                    FROM Masraf 
                    WHERE Durum = 1 AND KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()), 0),
        0) AS ToplamSatis,

    COALESCE(
        COUNT(DISTINCT CASE 
                WHEN FisNo.FisNoDurumu = 4 AND FisNo.Durum = 1 THEN FisNo.Id 
                ELSE NULL 
            END), 
        0) AS SatisAdedi,

    COALESCE(
        COUNT(DISTINCT CASE 
                WHEN FisNo.FisNoDurumu = 3 AND FisNo.Durum = 1 THEN FisNo.Id 
                ELSE NULL 
            END), 
        0) AS IptalAdedi,

    COALESCE(
        COUNT(DISTINCT CASE 
                WHEN FisNo.FisNoDurumu = 5 AND FisNo.Durum = 1 THEN FisNo.Id 
                ELSE NULL 
            END), 
        0) AS IkramAdedi,

    COALESCE(
        COUNT(DISTINCT CASE 
                WHEN FisNo.FisNoDurumu = 0 AND FisNo.Durum = 1 THEN FisNo.Id 
                ELSE NULL 
            END), 
        0) AS AcikSiparisAdedi,

    COALESCE(
        SUM(CASE 
                WHEN FisNo.FisNoDurumu = 4 AND OdemeYontemi.OdemeYontemiAdi = 'Nakit' AND FisNo.Durum = 1 THEN Odeme.Miktar 
                ELSE 0 
            END)
        + COALESCE((SELECT SUM(Tutar) 
                    FROM CariOdeme 
                    JOIN OdemeYontemi ON CariOdeme.OdemeYontemiId = OdemeYontemi.Id
                    WHERE CariOdeme.Durum = 1 AND CariOdemeTuru = 0 AND OdemeYontemi.OdemeYontemiAdi = 'Nakit' AND CariOdeme.KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()), 0), 
        0) AS NakitToplam,

    COALESCE(
        SUM(CASE 
                WHEN FisNo.FisNoDurumu = 4 AND OdemeYontemi.OdemeYontemiAdi = 'Kredi Kartı' AND FisNo.Durum = 1 THEN Odeme.Miktar 
                ELSE 0 
            END)
        + COALESCE((SELECT SUM(Tutar) 
                    FROM CariOdeme 
                    JOIN OdemeYontemi ON CariOdeme.OdemeYontemiId = OdemeYontemi.Id
                    WHERE CariOdeme.Durum = 1 AND CariOdemeTuru = 0 AND OdemeYontemi.OdemeYontemiAdi = 'Kredi Kartı' AND CariOdeme.KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()), 0), 
        0) AS KrediKartiToplam,

    COALESCE(
        SUM(CASE 
                WHEN FisNo.FisNoDurumu = 4 AND OdemeYontemi.OdemeYontemiAdi = 'Cari' AND FisNo.Durum = 1 THEN Odeme.Miktar 
                ELSE 0 
            END), 
        0) AS CariToplam,

    COALESCE(
        SUM(CASE 
                WHEN FisNo.FisNoDurumu = 4 AND OdemeYontemi.OdemeYontemiAdi NOT IN ('Nakit', 'Kredi Kartı', 'Cari', 'Dolar', 'Euro', 'Pound') AND FisNo.Durum = 1 THEN Odeme.Miktar 
                ELSE 0 
            END)
        + COALESCE((SELECT SUM(Tutar) 
                    FROM CariOdeme 
                    JOIN OdemeYontemi ON CariOdeme.OdemeYontemiId = OdemeYontemi.Id
                    WHERE CariOdeme.Durum = 1 AND CariOdemeTuru = 0 AND OdemeYontemi.OdemeYontemiAdi NOT IN ('Nakit', 'Kredi Kartı', 'Dolar', 'Euro', 'Pound') AND CariOdeme.KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()), 0), 
        0) AS DigerToplam,

    COALESCE(
        (SELECT SUM(MasrafTutari) 
         FROM Masraf 
         WHERE Durum = 1 AND KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()), 
        0) AS GiderToplam

FROM
    FisNo
    LEFT JOIN Odeme ON FisNo.Id = Odeme.FisNoId AND Odeme.Durum = 1
    LEFT JOIN OdemeYontemi ON Odeme.OdemeYontemiId = OdemeYontemi.Id,
    BaslangicTarihiHesap bth
WHERE
    FisNo.KayitTarihi BETWEEN bth.BaslangicTarihi AND GETDATE()
GROUP BY
    bth.BaslangicTarihi;
";
        /// <summary>
        /// Stock for each active product is status-0 movements minus status-1 movements, minus
        /// status-2 movements, minus non-deposit sales on status-4 receipts, plus type-0 purchase
        /// invoices, plus non-deposit lines on status-8 receipts, plus deposit lines on status-4
        /// receipts. Each derived table is grouped by UrunId first, so the joins stay one-to-one
        /// and do not multiply. A missing table becomes 0 through COALESCE. For example, 10
        /// entered, 3 sold and 5 invoiced gives 12. Only the product's Durum filters products;
        /// movement cards, invoices and receipts use their own Durum.
        /// </summary>
        public static string DorrozoBossUrun = @"
CREATE VIEW DorrozoBossUrun AS
SELECT
    Urun.Id as Id,
    Urun.Barkod1 AS Barkod,
    Urun.UrunAdi as 'Ürün Adı',
    (COALESCE(StokGirisTablosu.StokGiris, 0) - COALESCE(StokCikisTablosu.StokCikis, 0) - COALESCE(ZayiTablosu.Zayi, 0) - COALESCE(SatisTablosu.Satis, 0) + COALESCE(AlisFaturaTablosu.AlisFatura, 0) + COALESCE(IadeTablosu.Iade, 0) + COALESCE(DepozitoTablosu.Depozito, 0)) AS Stok
FROM
    Urun
LEFT JOIN
    (SELECT UrunId, SUM(StokHareketUrun.Adet) AS StokGiris FROM StokHareketUrun JOIN StokHareketKarti ON StokHareketUrun.StokHareketKartiId = StokHareketKarti.Id WHERE StokHareketKarti.Durum = 1 AND StokHareketUrun.StokHareketTuru = 0 AND StokHareketUrun.Durum = 1 GROUP BY UrunId) AS StokGirisTablosu
    ON Urun.Id = StokGirisTablosu.UrunId
LEFT JOIN
    (SELECT UrunId, SUM(StokHareketUrun.Adet) AS StokCikis FROM StokHareketUrun JOIN StokHareketKarti ON StokHareketUrun.StokHareketKartiId = StokHareketKarti.Id WHERE StokHareketKarti.Durum = 1 AND StokHareketUrun.StokHareketTuru = 1 AND StokHareketUrun.Durum = 1 GROUP BY UrunId) AS StokCikisTablosu
    ON Urun.Id = StokCikisTablosu.UrunId
LEFT JOIN
    (SELECT UrunId, SUM(StokHareketUrun.Adet) AS Zayi FROM StokHareketUrun JOIN StokHareketKarti ON StokHareketUrun.StokHareketKartiId = StokHareketKarti.Id WHERE StokHareketKarti.Durum = 1 AND StokHareketUrun.StokHareketTuru = 2 AND StokHareketUrun.Durum = 1 GROUP BY UrunId) AS ZayiTablosu
    ON Urun.Id = ZayiTablosu.UrunId
LEFT JOIN
    (SELECT UrunId, SUM(Satis.Miktari) AS Satis FROM Satis JOIN FisNo ON Satis.FisNoId = FisNo.Id WHERE FisNo.FisNoDurumu = 4 AND FisNo.Durum = 1 AND Satis.Durum = 1 AND Satis.Depozito = 0 GROUP BY UrunId) AS SatisTablosu
    ON Urun.Id = SatisTablosu.UrunId
LEFT JOIN
    (SELECT UrunId, SUM(FaturaUrunu.Miktari) AS AlisFatura FROM FaturaUrunu JOIN Fatura ON FaturaUrunu.FaturaId = Fatura.Id WHERE Fatura.Durum = 1 AND Fatura.FaturaIslemTuru = 0 AND FaturaUrunu.Durum = 1 GROUP BY UrunId) AS AlisFaturaTablosu
    ON Urun.Id = AlisFaturaTablosu.UrunId
LEFT JOIN
    (SELECT UrunId, SUM(Satis.Miktari) AS Iade FROM Satis JOIN FisNo ON Satis.FisNoId = FisNo.Id WHERE FisNo.FisNoDurumu = 8 AND FisNo.Durum = 1 AND Satis.Durum = 1 AND Satis.Depozito = 0 GROUP BY UrunId) AS IadeTablosu
    ON Urun.Id = IadeTablosu.UrunId
LEFT JOIN
    (SELECT UrunId, SUM(Satis.Miktari) AS Depozito FROM Satis JOIN FisNo ON Satis.FisNoId = FisNo.Id WHERE FisNo.FisNoDurumu = 4 AND FisNo.Durum = 1 AND Satis.Durum = 1 AND Satis.Depozito = 1 GROUP BY UrunId) AS DepozitoTablosu
    ON Urun.Id = DepozitoTablosu.UrunId
WHERE Urun.Durum=1
";
        #endregion
        #region StoredProsedures
        public static string SP_StokEkleme = @"
CREATE PROCEDURE InsertStokHareket
    @UrunID INT,
    @Adet INT
AS
BEGIN 
    INSERT INTO StokHareketKarti (Tarih, KayitTarihi, GuncellemeTarihi, Durum)
    VALUES (GETDATE(), GETDATE(), GETDATE(), 1); 

    DECLARE @StokHareketID INT;
    SET @StokHareketID = SCOPE_IDENTITY();

    INSERT INTO StokHareketUrun (StokHareketKartiId, UrunId, StokHareketTuru, Adet, KayitTarihi, GuncellemeTarihi, Durum)
    VALUES (@StokHareketID, @UrunID, 0, @Adet, GETDATE(), GETDATE(), 1);
END;
";

        /// <summary>
        /// The Saatler CTE takes 24 rows of spt_values only as a row source, which gives hours 0 to
        /// 23. The LEFT JOIN makes hours with no sales still appear with a count of 0. Adet counts
        /// receipts, so a receipt with several payments is counted once. Both outputs are
        /// formatted strings, not numbers.
        /// </summary>
        public static string SP_SaatlikSatis = @"
CREATE PROCEDURE dbo.SP_SaatlikSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
BEGIN
    WITH Saatler AS (
        SELECT TOP (24) ROW_NUMBER() OVER (ORDER BY (SELECT NULL)) - 1 AS Saat
        FROM master.dbo.spt_values
    )
    SELECT 
        S.Saat,
        FORMAT(COUNT(DISTINCT F.Id), 'N0') AS Adet,
        FORMAT(ISNULL(SUM(O.Miktar), 0), 'N2') AS Tutar
    FROM 
        Saatler S
    LEFT JOIN 
        FisNo F ON DATEPART(HOUR, F.KayitTarihi) = S.Saat 
                  AND F.Durum = 1 
                  AND F.KayitTarihi BETWEEN @BaslangicTarihi AND @BitisTarihi
    LEFT JOIN 
        Odeme O ON F.Id = O.FisNoId AND O.Durum = 1
    GROUP BY 
        S.Saat
    ORDER BY 
        S.Saat;
END;
";

        public static string SP_GunlukSatis = @"
CREATE PROCEDURE dbo.SP_GunlukSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
BEGIN
    -- Ayın ilk ve son gününü belirle
    DECLARE @AyIlkGun DATETIME = DATEADD(DAY, 1 - DAY(@BaslangicTarihi), CAST(@BaslangicTarihi AS DATE));
    DECLARE @AySonGun DATETIME = EOMONTH(@BaslangicTarihi);

    WITH Gunler AS (
        SELECT 
            @AyIlkGun AS Tarih
        UNION ALL
        SELECT 
            DATEADD(DAY, 1, Tarih)
        FROM Gunler
        WHERE Tarih < @AySonGun
    )
    SELECT 
        FORMAT(G.Tarih, 'dd.MM.yyyy') AS Tarih,  -- Tarih formatını 'dd.MM.yyyy' olarak ayarlıyoruz
        FORMAT(COUNT(DISTINCT F.Id), 'N0') AS Adet,
        FORMAT(ISNULL(SUM(O.Miktar), 0), 'N2') AS Tutar
    FROM 
        Gunler G
    LEFT JOIN 
        FisNo F ON CAST(F.KayitTarihi AS DATE) = G.Tarih
                  AND F.Durum = 1 
                  AND F.KayitTarihi >= @AyIlkGun AND F.KayitTarihi < DATEADD(DAY, 1, @AySonGun)
    LEFT JOIN 
        Odeme O ON F.Id = O.FisNoId AND O.Durum = 1
    GROUP BY 
        G.Tarih
    ORDER BY 
        G.Tarih;
END;
";

        public static string SP_AylikSatis = @"
CREATE PROCEDURE dbo.SP_AylikSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
BEGIN
DECLARE @Yil INT = YEAR(@BaslangicTarihi);  -- Yıl belirleniyor

WITH Aylar AS (
    SELECT 
        DATEFROMPARTS(@Yil, 1, 1) AS AyIlkGun,  -- İlk ayın ilk günü
        EOMONTH(DATEFROMPARTS(@Yil, 1, 1)) AS AySonGun  -- İlk ayın son günü
    UNION ALL
    SELECT 
        DATEADD(MONTH, 1, AyIlkGun),  -- Bir sonraki ayın ilk günü
        EOMONTH(DATEADD(MONTH, 1, AyIlkGun))  -- Bir sonraki ayın son günü
    FROM Aylar
    WHERE AyIlkGun < DATEFROMPARTS(@Yil, 12, 1)  -- Yılın son ayına kadar devam ediyor
)
SELECT 
    FORMAT(A.AyIlkGun, 'MM.yyyy') AS Ay,  -- Ay formatı 'MM.yyyy' olarak ayarlanıyor
    FORMAT(COUNT(DISTINCT F.Id), 'N0') AS Adet,  -- Satış adeti
    FORMAT(ISNULL(SUM(O.Miktar), 0), 'N2') AS Tutar  -- Toplam tutar
FROM 
    Aylar A
LEFT JOIN 
    FisNo F ON F.KayitTarihi >= A.AyIlkGun AND F.KayitTarihi < DATEADD(DAY, 1, A.AySonGun)
             AND F.Durum = 1
LEFT JOIN 
    Odeme O ON F.Id = O.FisNoId AND O.Durum = 1
GROUP BY 
    A.AyIlkGun
ORDER BY 
    A.AyIlkGun;
END;
";

        public static string SP_YillikSatis = @"
CREATE PROCEDURE dbo.SP_YillikSatis 
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
BEGIN
    -- En eski yılı buluyoruz
    DECLARE @EnEskiYil INT;
    SELECT @EnEskiYil = MIN(YEAR(KayitTarihi)) FROM FisNo WHERE Durum = 1;

    -- Bugünün yılını buluyoruz
    DECLARE @BugunYil INT = YEAR(GETDATE());

    -- Yılları hesaplamak için CTE kullanıyoruz
    WITH Yillar AS (
        SELECT 
            DATEFROMPARTS(@EnEskiYil, 1, 1) AS YilIlkGun,  -- İlk yılın ilk günü
            EOMONTH(DATEFROMPARTS(@EnEskiYil, 12, 31)) AS YilSonGun  -- İlk yılın son günü
        UNION ALL
        SELECT 
            DATEADD(YEAR, 1, YilIlkGun),  -- Bir sonraki yılın ilk günü
            EOMONTH(DATEADD(YEAR, 1, DATEFROMPARTS(YEAR(YilIlkGun), 12, 31)))  -- Bir sonraki yılın son günü
        FROM Yillar
        WHERE YEAR(YilIlkGun) < @BugunYil  -- Bugünün yılına kadar devam ediyor
    )
    SELECT 
        FORMAT(Y.YilIlkGun, 'yyyy') AS Yil,  -- Yıl formatı 'yyyy' olarak ayarlanıyor
        FORMAT(COUNT(DISTINCT F.Id), 'N0') AS Adet,  -- Satış adeti
        FORMAT(ISNULL(SUM(O.Miktar), 0), 'N2') AS Tutar  -- Toplam tutar
    FROM 
        Yillar Y
    LEFT JOIN 
        FisNo F ON F.KayitTarihi >= Y.YilIlkGun AND F.KayitTarihi < DATEADD(DAY, 1, Y.YilSonGun)
                 AND F.Durum = 1
    LEFT JOIN 
        Odeme O ON F.Id = O.FisNoId AND O.Durum = 1
    GROUP BY 
        Y.YilIlkGun
    ORDER BY 
        Y.YilIlkGun;
END;
";
        #endregion
        /// <summary>
        /// Returns one row per active table whose salon is active; the WHERE on S.Durum also drops
        /// tables with no matching salon. Only open receipts with FisNoDurumu 0 are joined, so a
        /// table with two such receipts appears twice. A table with none gets NULL receipt columns
        /// and a SiparisTutari of 0. Per-minute products cost BirimFiyati times the minutes from
        /// EklemeTarihi to now, or to KayitTarihi on a receipt that is not open. At 0.5 per minute
        /// after 90 minutes, that is 45. SiparisTutari is products plus extras plus Garsoniye,
        /// minus Iskonto, minus payments.
        /// </summary>
        public static string AcikMasaListesi = @"
CREATE VIEW AcikMasaListesi AS
WITH SatisTutarlari AS (
    SELECT 
        S.FisNoId,
        SUM(
            CASE 
                WHEN U.DakikaBasinaUcretlendir = 1 
                THEN S.BirimFiyati * DATEDIFF(MINUTE, S.EklemeTarihi, 
                     CASE 
                         WHEN F.FisNoDurumu = 0 THEN GETDATE() 
                         ELSE F.KayitTarihi 
                     END)
                ELSE S.Miktari * S.BirimFiyati
            END
        ) AS UrunTutari
    FROM Satis S
    JOIN Urun U ON S.UrunId = U.Id
    JOIN FisNo F ON S.FisNoId = F.Id 
    WHERE F.Durum = 1 AND S.Durum = 1 
    GROUP BY S.FisNoId
),
EkstraTutarlari AS (
    SELECT 
        S.FisNoId,
        SUM(ISNULL(SEE.Miktari * SEE.BirimFiyati, 0)) AS EkstraTutari
    FROM Satis S
    JOIN SatisaEklenenEkstraUrun SEE ON S.Id = SEE.SatisId
    WHERE S.Durum = 1
    GROUP BY S.FisNoId
),
OdemeTutarlari AS (
    SELECT 
        FisNoId,
        SUM(Miktar) AS ToplamOdeme
    FROM Odeme WHERE Durum = 1
    GROUP BY FisNoId
)

SELECT 
    M.Id, 
    M.MasaAdi,
    M.SalonId,
    S.SalonAdi,
    ISNULL(ST.UrunTutari, 0) + 
    ISNULL(ET.EkstraTutari, 0) + 
    ISNULL(F.Garsoniye, 0) - 
    ISNULL(F.Iskonto, 0) - 
    ISNULL(OT.ToplamOdeme, 0) AS SiparisTutari,
    K.AdSoyad AS SiparisAlanKullaniciAdi,
    CASE 
        WHEN F.FisNoDurumu = 0 THEN DATEDIFF(MINUTE, ISNULL(F.AcilisTarihi, F.KayitTarihi), GETDATE())
        ELSE NULL
    END AS MasaAcikKalmaSuresi,
    ST.UrunTutari,
    F.Yazdirildi
FROM 
    Masa M
    LEFT JOIN FisNo F ON M.Id = F.MasaId AND F.FisNoDurumu = 0 AND F.Durum = 1
    LEFT JOIN Salon S ON M.SalonId = S.Id
    LEFT JOIN Kullanici K ON F.KullaniciId = K.Id
    LEFT JOIN SatisTutarlari ST ON F.Id = ST.FisNoId
    LEFT JOIN EkstraTutarlari ET ON F.Id = ET.FisNoId
    LEFT JOIN OdemeTutarlari OT ON F.Id = OT.FisNoId 
WHERE
    S.Durum = 1
    AND M.Durum = 1; 
";
        /// <summary>
        /// The balance is income − expense + account collections − account payouts − expenses per
        /// cash box. A KasaHareket row is income or expense by its GelirGider, or by IslemTipi when
        /// GelirGider is NULL, so it is counted on one side only.
        /// </summary>
        public static string KasaBakiye = @"
CREATE VIEW KasaBakiye AS
WITH GelirCTE AS (
    SELECT 
        KasaId,
        SUM(CASE 
            WHEN COALESCE(GelirGider, IslemTipi) = 0 THEN Tutar 
            ELSE 0 
        END) AS ToplamGelir
    FROM KasaHareket
    WHERE Durum = 1
    GROUP BY KasaId
),
MasrafCTE AS (
    SELECT 
        KasaId,
        SUM(MasrafTutari) AS ToplamMasraf
    FROM Masraf
    WHERE Durum = 1
    GROUP BY KasaId
),
GiderCTE AS (
    SELECT 
        KasaId,
        SUM(CASE 
            WHEN COALESCE(GelirGider, IslemTipi) = 1 THEN Tutar 
            ELSE 0 
        END) AS ToplamGider
    FROM KasaHareket
    WHERE Durum = 1
    GROUP BY KasaId
),
CariTahsilatCTE AS (
    SELECT 
        CariOdeme.KasaId,
        SUM(CariOdeme.Tutar) AS TotalCariTahsilat
    FROM CariOdeme
    LEFT JOIN FisNo ON CariOdeme.FisNoId = FisNo.Id
    WHERE 
        (FisNo.FisNoDurumu = 14 OR FisNo.Id IS NULL) AND 
        (FisNo.Durum = 1 OR FisNo.Id IS NULL) AND 
        CariOdeme.Durum = 1 AND
        CariOdeme.IsTahsilat = 1
    GROUP BY CariOdeme.KasaId
),
CariTediyeCTE AS (
    SELECT 
        CariOdeme.KasaId,
        SUM(CariOdeme.Tutar) AS TotalCariTediye
    FROM CariOdeme
    LEFT JOIN FisNo ON CariOdeme.FisNoId = FisNo.Id
    WHERE 
        (FisNo.FisNoDurumu = 14 OR FisNo.Id IS NULL) AND 
        (FisNo.Durum = 1 OR FisNo.Id IS NULL) AND 
        CariOdeme.Durum = 1 AND
        CariOdeme.IsTediye = 1
    GROUP BY CariOdeme.KasaId
)
SELECT
    Kasa.Id AS Id,
    Kasa.Adi AS KasaAdi,
    ISNULL(GelirCTE.ToplamGelir, 0) + ISNULL(CariTahsilatCTE.TotalCariTahsilat, 0) AS ToplamGelir,
    ISNULL(GiderCTE.ToplamGider, 0) + ISNULL(CariTediyeCTE.TotalCariTediye, 0) + ISNULL(MasrafCTE.ToplamMasraf, 0) AS ToplamGider,
    ISNULL(GelirCTE.ToplamGelir, 0) - ISNULL(GiderCTE.ToplamGider, 0) + ISNULL(CariTahsilatCTE.TotalCariTahsilat, 0) - ISNULL(CariTediyeCTE.TotalCariTediye, 0) - ISNULL(MasrafCTE.ToplamMasraf, 0) AS Bakiye
FROM Kasa
LEFT JOIN GelirCTE ON Kasa.Id = GelirCTE.KasaId
LEFT JOIN GiderCTE ON Kasa.Id = GiderCTE.KasaId
LEFT JOIN CariTahsilatCTE ON Kasa.Id = CariTahsilatCTE.KasaId
LEFT JOIN CariTediyeCTE ON Kasa.Id = CariTediyeCTE.KasaId
LEFT JOIN MasrafCTE ON Kasa.Id = MasrafCTE.KasaId
WHERE Kasa.Durum = 1; 
";
        /// <summary>
        /// The inner query yields exactly one row per active account, using correlated subqueries.
        /// The outer SUM and GROUP BY therefore only pass values through and turn NULLs into 0.
        /// ToplamSiparis comes from Cari-method payments on status-4 receipts, with CariOdemeTuru
        /// type 2 added on top. ToplamYapilanOdeme is type 0 plus type 1. Example: orders 500, type
        /// 0 200, type 1 50, type 2 100 and type 3 30 give ToplamSiparis 600, ToplamYapilanOdeme
        /// 250 and Kalan 500 − 200 − 50 + 100 − 30 = 320. This equals 600 − 250 − 30.
        /// </summary>
        public static string CariBorc = @"
CREATE VIEW CariBorc AS
SELECT 
    S.Id as CariId,
	S.AdiSoyadi as CariAdiSoyadi, 
    COALESCE(SUM(S.ToplamSiparis), 0) + COALESCE(SUM(S.ToplamBorc), 0) as ToplamSiparis,
    COALESCE(SUM(S.ToplamYapilanOdeme), 0) + COALESCE(SUM(S.ToplamYapilanIskonto), 0) as ToplamYapilanOdeme,
    COALESCE(SUM(S.ToplamYapilanIskonto), 0) as ToplamYapilanIskonto,
    COALESCE(SUM(S.ToplamBorc), 0) as ToplamBorc,
    COALESCE(SUM(S.ToplamIade), 0) as ToplamIade,
    (COALESCE(SUM(S.ToplamSiparis), 0) - COALESCE(SUM(S.ToplamYapilanOdeme), 0) - COALESCE(SUM(S.ToplamYapilanIskonto), 0) + COALESCE(SUM(S.ToplamBorc), 0) - COALESCE(SUM(S.ToplamIade), 0)) AS Kalan
FROM (
    SELECT 
        CH.Id, 
		CH.AdiSoyadi,
        (SELECT SUM(O.Miktar)
         FROM Odeme O
         LEFT JOIN FisNo F ON O.FisNoId = F.Id
         LEFT JOIN OdemeYontemi OY ON O.OdemeYontemiId = OY.Id
         WHERE F.FisNoDurumu = 4
           AND F.Durum = 1
           AND OY.OdemeYontemiAdi = 'Cari'
           AND O.Durum = 1
           AND O.CariHesapId = CH.Id) AS ToplamSiparis,
        (SELECT SUM(CASE WHEN CariOdemeTuru = 0 THEN Tutar ELSE 0 END)
         FROM CariOdeme WHERE Durum=1 and CariHesapId = CH.Id) AS ToplamYapilanOdeme,
        (SELECT SUM(CASE WHEN CariOdemeTuru = 1 THEN Tutar ELSE 0 END)
         FROM CariOdeme WHERE Durum=1 and CariHesapId = CH.Id) AS ToplamYapilanIskonto,
        (SELECT SUM(CASE WHEN CariOdemeTuru = 2 THEN Tutar ELSE 0 END)
         FROM CariOdeme WHERE Durum=1 and CariHesapId = CH.Id) AS ToplamBorc,
        (SELECT SUM(CASE WHEN CariOdemeTuru = 3 THEN Tutar ELSE 0 END)
         FROM CariOdeme WHERE Durum=1 and CariHesapId = CH.Id) AS ToplamIade
    FROM CariHesap CH
    WHERE CH.Durum = 1
) AS S
GROUP BY S.Id,S.AdiSoyadi;
";
        /// <summary>
        /// Each line is net of discount: Miktari × (BirimFiyat − IndirimTutari / Miktari) equals
        /// Miktari × BirimFiyat − IndirimTutari. Four units at 10 with a discount of 6 give 34.
        /// Payments of types 0 and 1 add, type 2 subtracts, and other types add nothing. Orders are
        /// keyed by depot and payments by branch, and they are matched only where DepoAdi equals
        /// SubeAdi. A branch needs a depot with the same name for its payments to appear. Both CTEs
        /// aggregate before joining, so invoice lines and payments do not multiply each other. The
        /// body has no BEGIN/END; the WITH statement is the whole body.
        /// </summary>
        public static string SP_SubeFirmaBakiye = @"
CREATE PROCEDURE SP_SubeFirmaBakiye
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME, 
    @Sube NVARCHAR(100)
AS
WITH SiparisToplam AS (
    SELECT 
        F.Id AS FirmaId,
        D.DepoAdi,
        CAST(SUM(ISNULL(FU.Miktari * (FU.BirimFiyat-FU.IndirimTutari/FU.Miktari), 0)) AS DECIMAL(18,2)) AS SiparisTutari
    FROM 
        Firma F 
        CROSS JOIN Depo D
        LEFT JOIN Fatura FA ON FA.FirmaId = F.Id AND FA.DepoId = D.Id AND FA.Durum = 1 AND FA.FaturaIslemTuru = 0
        LEFT JOIN FaturaUrunu FU ON FU.FaturaId = FA.Id AND FU.Durum = 1
    WHERE 
        F.Durum = 1 
    GROUP BY 
        F.Id,
        D.DepoAdi
),
OdemeToplam AS (
    SELECT 
        F.Id AS FirmaId,
        S.SubeAdi,
        CAST(SUM(
            CASE 
                WHEN FO.FirmaOdemeTuru = 0 THEN ISNULL(FO.Tutar, 0)
                WHEN FO.FirmaOdemeTuru = 1 THEN ISNULL(FO.Tutar, 0)
                WHEN FO.FirmaOdemeTuru = 2 THEN -ISNULL(FO.Tutar, 0)
                ELSE 0 
            END
        ) AS DECIMAL(18,2)) AS OdenenTutar
    FROM 
        Firma F
        CROSS JOIN Sube S
        LEFT JOIN FirmaOdeme FO ON FO.FirmaId = F.Id AND FO.SubeId = S.Id
    WHERE 
        F.Durum = 1
    GROUP BY 
        F.Id,
        S.SubeAdi
)
SELECT 
    ST.DepoAdi AS 'Sube',
    F.Ad AS 'Firma',
    FORMAT(ISNULL(ST.SiparisTutari, 0), 'N2') AS 'Siparis',
    FORMAT(ISNULL(OT.OdenenTutar, 0), 'N2') AS 'Odenen',
    FORMAT(ISNULL(ST.SiparisTutari, 0) - ISNULL(OT.OdenenTutar, 0), 'N2') AS 'Kalan'
FROM 
    Firma F
    CROSS JOIN Depo D
    LEFT JOIN SiparisToplam ST ON F.Id = ST.FirmaId AND D.DepoAdi = ST.DepoAdi
    LEFT JOIN OdemeToplam OT ON F.Id = OT.FirmaId AND D.DepoAdi = OT.SubeAdi
WHERE 
    F.Durum = 1
	AND ST.DepoAdi = @Sube
";
        /// <summary>
        /// Uses the same line and payment rules as SP_SubeFirmaBakiye, without the depot and branch
        /// split, giving one row per active firm. Orders of 34 with payments of 20 as type 0 and 5
        /// as type 2 give Odenen 15 and Kalan 19. A firm with no invoices or payments still
        /// appears, showing "0.00" through ISNULL. All three amounts come back as formatted text,
        /// so callers cannot sum them as numbers.
        /// </summary>
        public static string SP_FirmaBakiye = @"
CREATE PROCEDURE SP_FirmaBakiye
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
WITH SiparisToplam AS (
    SELECT 
        F.Id AS FirmaId, 
        CAST(SUM(ISNULL(FU.Miktari * (FU.BirimFiyat-FU.IndirimTutari/FU.Miktari), 0)) AS DECIMAL(18,2)) AS SiparisTutari
    FROM 
        Firma F  
        LEFT JOIN Fatura FA ON FA.FirmaId = F.Id AND FA.Durum = 1 AND FA.FaturaIslemTuru = 0
        LEFT JOIN FaturaUrunu FU ON FU.FaturaId = FA.Id AND FU.Durum = 1
    WHERE 
        F.Durum = 1 
    GROUP BY 
        F.Id
),
OdemeToplam AS (
    SELECT 
        F.Id AS FirmaId,
        CAST(SUM(
            CASE 
                WHEN FO.FirmaOdemeTuru = 0 THEN ISNULL(FO.Tutar, 0)
                WHEN FO.FirmaOdemeTuru = 1 THEN ISNULL(FO.Tutar, 0)
                WHEN FO.FirmaOdemeTuru = 2 THEN -ISNULL(FO.Tutar, 0)
                ELSE 0 
            END
        ) AS DECIMAL(18,2)) AS OdenenTutar
    FROM 
        Firma F
        LEFT JOIN FirmaOdeme FO ON FO.FirmaId = F.Id
    WHERE 
        F.Durum = 1
    GROUP BY 
        F.Id
)
SELECT  
    F.Ad AS 'Firma',
    FORMAT(ISNULL(ST.SiparisTutari, 0), 'N2') AS 'Siparis',
    FORMAT(ISNULL(OT.OdenenTutar, 0), 'N2') AS 'Odenen',
    FORMAT(ISNULL(ST.SiparisTutari, 0) - ISNULL(OT.OdenenTutar, 0), 'N2') AS 'Kalan'
FROM 
    Firma F
    LEFT JOIN SiparisToplam ST ON F.Id = ST.FirmaId
    LEFT JOIN OdemeToplam OT ON F.Id = OT.FirmaId
WHERE 
    F.Durum = 1 
";
        public static string SP_UrunAlisRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_UrunAlisRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    U.UrunAdi as 'Ürün',
    ROUND(SUM(S.Miktari), 3) as 'Kg',
    ROUND(SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 2) as 'Dara',
    ROUND(SUM(S.Miktari) - SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 3) as 'Net'
FROM FisNo F 
INNER JOIN Satis S ON S.FisNoId = F.Id AND S.Durum = 1 
INNER JOIN Urun U ON S.UrunId = U.Id 
WHERE F.FisNoDurumu = 14 AND F.Durum = 1
AND F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi 
GROUP BY U.UrunAdi
";
        /// <summary>
        /// The user is taken from the receipt's first payment, so a receipt with two payments
        /// counts its kg and tare once.
        /// </summary>
        public static string SP_PersonelCariAlisRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_PersonelCariAlisRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    K.AdSoyad as 'Kullanıcı',
    C.AdiSoyadi as 'Cari Hesap',
    U.UrunAdi as 'Ürün',
    ROUND(SUM(S.Miktari), 3) as 'Kg',
    ROUND(SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 2) as 'Dara',
    ROUND(SUM(S.Miktari) - SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 3) as 'Net'
FROM FisNo F 
INNER JOIN Satis S ON S.FisNoId = F.Id AND S.Durum = 1
INNER JOIN Odeme O ON O.Id = (SELECT MIN(Id) FROM Odeme WHERE FisNoId = F.Id) 
INNER JOIN Kullanici K ON O.KullaniciId = K.Id
INNER JOIN CariHesap C ON F.CariHesapId = C.Id
INNER JOIN Urun U ON S.UrunId = U.Id 
WHERE F.FisNoDurumu = 14 AND F.Durum = 1
AND F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi 
GROUP BY K.AdSoyad, C.AdiSoyadi, U.UrunAdi
            ";
        /// <summary>
        /// The user is taken from the receipt's first payment here as well.
        /// </summary>
        public static string SP_PersonelAlisRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_PersonelAlisRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    K.AdSoyad as 'Kullanıcı',
    U.UrunAdi as 'Ürün',
    ROUND(SUM(S.Miktari), 3) as 'Kg',
    ROUND(SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 2) as 'Dara',
    ROUND(SUM(S.Miktari) - SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 3) as 'Net'
FROM FisNo F 
INNER JOIN Satis S ON S.FisNoId = F.Id AND S.Durum = 1
INNER JOIN Odeme O ON O.Id = (SELECT MIN(Id) FROM Odeme WHERE FisNoId = F.Id) 
INNER JOIN Kullanici K ON O.KullaniciId = K.Id
INNER JOIN Urun U ON S.UrunId = U.Id 
WHERE F.FisNoDurumu = 14 AND F.Durum = 1
AND F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi 
GROUP BY K.AdSoyad, U.UrunAdi
";
        /// <summary>
        /// Uses the same tare rule and date range as SP_UrunAlisRaporu_HurdaSatis, split by account
        /// and product. The INNER JOIN on CariHesap drops receipts without an account, and the
        /// account's own Durum is not checked. Because no payment join is involved, a receipt's
        /// lines are counted once however many payments it has.
        /// </summary>
        public static string SP_CariAlisRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_CariAlisRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    C.AdiSoyadi as 'Cari Hesap',
    U.UrunAdi as 'Ürün',
    ROUND(SUM(S.Miktari), 3) as 'Kg',
    ROUND(SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 2) as 'Dara',
    ROUND(SUM(S.Miktari) - SUM(
        CASE 
            WHEN S.SonFire > 0 THEN S.SonFire
            WHEN S.YeniFire > 0 THEN S.YeniFire
            WHEN S.Fire > 0 THEN S.Fire
            ELSE 0
        END
    ), 3) as 'Net'
FROM FisNo F 
INNER JOIN Satis S ON S.FisNoId = F.Id AND S.Durum = 1
INNER JOIN CariHesap C ON F.CariHesapId = C.Id
INNER JOIN Urun U ON S.UrunId = U.Id 
WHERE F.FisNoDurumu = 14 AND F.Durum = 1
AND F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi 
GROUP BY C.AdiSoyadi, U.UrunAdi
";
        /// <summary>
        /// Sums active payments, not sale lines. Both the receipt's KayitTarihi and the payment's
        /// KayitTarihi must fall in the inclusive range. A payment made after the range on a
        /// receipt inside it is therefore left out. The user and cash box come from the payment and
        /// the account from the receipt. The INNER JOINs drop payments without a user or cash box
        /// and receipts without an account.
        /// </summary>
        public static string SP_PersonelCariOdemeRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_PersonelCariOdemeRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    K.AdSoyad as 'Kullanıcı',
    C.AdiSoyadi as 'Cari',
    KS.Adi as 'Kasa',
    ROUND(SUM(O.Miktar), 2) as 'Tutar'
FROM Odeme O
INNER JOIN FisNo F ON O.FisNoId = F.Id
INNER JOIN Kullanici K ON O.KullaniciId = K.Id
INNER JOIN CariHesap C ON F.CariHesapId = C.Id
INNER JOIN Kasa KS ON O.KasaId = KS.Id
WHERE F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi
AND F.Durum = 1
AND F.FisNoDurumu = 14
AND O.KayitTarihi >= @BaslangicTarihi
AND O.KayitTarihi <= @BitisTarihi
AND O.Durum = 1
GROUP BY K.AdSoyad, C.AdiSoyadi, KS.Adi
            ";
        /// <summary>
        /// Applies the same filters as SP_PersonelCariOdemeRaporu_HurdaSatis, but with no CariHesap
        /// join. Receipts without an account still count here, so the totals can exceed the
        /// per-account report's totals over the same range.
        /// </summary>
        public static string SP_PersonelOdemeRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_PersonelOdemeRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    K.AdSoyad as 'Kullanıcı',
    KS.Adi as 'Kasa',
    ROUND(SUM(O.Miktar), 2) as 'Tutar'
FROM Odeme O
INNER JOIN FisNo F ON O.FisNoId = F.Id
INNER JOIN Kullanici K ON O.KullaniciId = K.Id
INNER JOIN Kasa KS ON O.KasaId = KS.Id
WHERE F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi
AND F.Durum = 1
AND F.FisNoDurumu = 14
AND O.KayitTarihi >= @BaslangicTarihi
AND O.KayitTarihi <= @BitisTarihi
AND O.Durum = 1
GROUP BY K.AdSoyad, KS.Adi
            ";
        /// <summary>
        /// Groups by account and cash box only. Payments without a user still count here, while
        /// receipts without an account are dropped by the INNER JOIN.
        /// </summary>
        public static string SP_CariOdemeRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_CariOdemeRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    C.AdiSoyadi as 'Cari',
    KS.Adi as 'Kasa',
    ROUND(SUM(O.Miktar), 2) as 'Tutar'
FROM Odeme O
INNER JOIN FisNo F ON O.FisNoId = F.Id
INNER JOIN CariHesap C ON F.CariHesapId = C.Id
INNER JOIN Kasa KS ON O.KasaId = KS.Id
WHERE F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi
AND F.Durum = 1
AND F.FisNoDurumu = 14
AND O.KayitTarihi >= @BaslangicTarihi
AND O.KayitTarihi <= @BitisTarihi
AND O.Durum = 1
GROUP BY C.AdiSoyadi, KS.Adi
            ";
        /// <summary>
        /// The first branch puts payments on status-14 receipts into Cikis with a Giris of 0. The
        /// second takes KasaHareket rows with GelirGider 0 as Giris and 1 as Cikis. GelirGider is
        /// used with no IslemTipi fallback, unlike KasaBakiye, so rows where it is NULL count on
        /// neither side. The date filters in WHERE apply to the LEFT JOINed rows, so a cash box
        /// with no activity in the range is absent rather than zero. Payments of 300, income of 500
        /// and expenses of 100 give Giris 500, Cikis 400 and Bakiye 100.
        /// </summary>
        public static string SP_KasaRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_KasaRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
WITH KasaHareketleri AS ( 
    SELECT 
        KS.Id AS KasaId,
        KS.Adi AS KasaAdi,
        0 AS Giris,
        SUM(CASE 
            WHEN F.FisNoDurumu = 14 AND F.Durum = 1 AND O.Durum = 1 
            THEN O.Miktar 
            ELSE 0 
        END) AS Cikis
    FROM Kasa KS
    LEFT JOIN Odeme O ON O.KasaId = KS.Id
    LEFT JOIN FisNo F ON O.FisNoId = F.Id
    WHERE O.KayitTarihi >= @BaslangicTarihi 
    AND O.KayitTarihi <= @BitisTarihi
    AND F.KayitTarihi >= @BaslangicTarihi
    AND F.KayitTarihi <= @BitisTarihi
    GROUP BY KS.Id, KS.Adi

    UNION ALL
 
    SELECT 
        KS.Id AS KasaId,
        KS.Adi AS KasaAdi,
        SUM(CASE 
            WHEN KH.Durum = 1 AND KH.GelirGider = 0 
            THEN KH.Tutar 
            ELSE 0 
        END) AS Giris,
        SUM(CASE 
            WHEN KH.Durum = 1 AND KH.GelirGider = 1 
            THEN KH.Tutar 
            ELSE 0 
        END) AS Cikis
    FROM Kasa KS
    LEFT JOIN KasaHareket KH ON KH.KasaId = KS.Id
    WHERE KH.KayitTarihi >= @BaslangicTarihi 
    AND KH.KayitTarihi <= @BitisTarihi
    GROUP BY KS.Id, KS.Adi
)
SELECT 
    KasaAdi AS Kasa,
    ROUND(SUM(Giris), 2) AS Giris,
    ROUND(SUM(Cikis), 2) AS Cikis,
    ROUND(SUM(Giris) - SUM(Cikis), 2) AS Bakiye
FROM KasaHareketleri
GROUP BY KasaId, KasaAdi;
            ";
        /// <summary>
        /// Lists one row per active sale line rather than aggregating. Tare here is Fire alone, not
        /// the first-positive rule used by the summary reports, so their Net can differ from the
        /// sum of this column. The user comes from the receipt's KullaniciId, whereas the personnel
        /// reports take it from the first payment. There is no ORDER BY, so row order is not
        /// guaranteed.
        /// </summary>
        public static string SP_MalKabulRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_MalKabulRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    F.Id as 'Fiş No',
    FORMAT(F.KayitTarihi, 'dd.MM.yyyy') as 'Tarih',
    FORMAT(F.KayitTarihi, 'HH:mm') as 'Saat',
    K.AdSoyad as 'Kullanıcı',
    C.AdiSoyadi as 'Cari Adı',
    U.UrunAdi as 'Ürün',
    ROUND(S.Miktari, 3) as 'Kg',
    ROUND(S.Fire, 2) as 'Fire',
    ROUND(S.Miktari - S.Fire, 3) as 'Net'
FROM FisNo F 
INNER JOIN Satis S ON S.FisNoId = F.Id AND S.Durum = 1 
INNER JOIN Kullanici K ON F.KullaniciId = K.Id
INNER JOIN CariHesap C ON F.CariHesapId = C.Id
INNER JOIN Urun U ON S.UrunId = U.Id 
WHERE F.FisNoDurumu = 14 AND F.Durum = 1
AND F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi  
            ";
        /// <summary>
        /// Extends SP_MalKabulRaporu_HurdaSatis with a second weight set that uses YeniFire as the
        /// tare; Finans Kg repeats Kg. Miktari 50 with Fire 2 and YeniFire 1.5 gives Net 48 and
        /// Finans Net 48.5. Where YeniFire is NULL, Finans Fire and Finans Net come back NULL.
        /// </summary>
        public static string SP_FinansRaporu_HurdaSatis = @"
CREATE PROCEDURE SP_FinansRaporu_HurdaSatis
    @BaslangicTarihi DATETIME,
    @BitisTarihi DATETIME
AS
SELECT 
    F.Id as 'Fiş No',
    FORMAT(F.KayitTarihi, 'dd.MM.yyyy') as 'Tarih',
    FORMAT(F.KayitTarihi, 'HH:mm') as 'Saat',
    K.AdSoyad as 'Kullanıcı',
    C.AdiSoyadi as 'Cari Adı',
    U.UrunAdi as 'Ürün',
    ROUND(S.Miktari, 3) as 'Kg',
    ROUND(S.Fire, 2) as 'Fire',
    ROUND(S.Miktari - S.Fire, 3) as 'Net',
    ROUND(S.Miktari, 3) as 'Finans Kg',
    ROUND(S.YeniFire, 2) as 'Finans Fire',
    ROUND(S.Miktari - S.YeniFire, 3) as 'Finans Net'
FROM FisNo F 
INNER JOIN Satis S ON S.FisNoId = F.Id AND S.Durum = 1 
INNER JOIN Kullanici K ON F.KullaniciId = K.Id
INNER JOIN CariHesap C ON F.CariHesapId = C.Id
INNER JOIN Urun U ON S.UrunId = U.Id 
WHERE F.FisNoDurumu = 14 AND F.Durum = 1
AND F.KayitTarihi >= @BaslangicTarihi
AND F.KayitTarihi <= @BitisTarihi  
            ";
    }
}
