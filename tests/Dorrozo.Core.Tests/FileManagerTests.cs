/*
 * Tests FileManager<T> against real files. xUnit builds a new instance for each test, so each test
 * gets its own uniquely named temp folder, made in the constructor and removed in Dispose. The
 * tests cover append order, overwriting, the async round trip, copy, move and delete. They also
 * cover the errors raised for a missing file and for a line that cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dorrozo.Core.Managers;
using Xunit;

namespace Dorrozo.Core.Tests
{
    public class FileManagerTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens. Parallel runs therefore never share
        /// a folder.
        /// </summary>
        private readonly string _klasor = Path.Combine(Path.GetTempPath(), "dorrozo-fm-" + Guid.NewGuid().ToString("N"));

        public FileManagerTests()
        {
            Directory.CreateDirectory(_klasor);
        }

        public void Dispose()
        {
            // The recursive flag is needed because the tests leave files in the folder.
            Directory.Delete(_klasor, true);
        }

        private string Yol(string ad) => Path.Combine(_klasor, ad);

        [Fact]
        public void YazilanSatirlarSirasiylaGeriOkunur()
        {
            var dosya = new FileManager<int>(Yol("sayilar.txt"));
            dosya.WriteLine(7);
            // WriteLine and WriteLines both append, so 7 followed by 8 and 9 reads back as 7, 8,
            // 9.
            dosya.WriteLines(new List<int> { 8, 9 });

            // ReadLine returns the first line of the file, not the last one written.
            Assert.Equal(7, dosya.ReadLine());
            Assert.Equal(new List<int> { 7, 8, 9 }, dosya.ReadAllLines());
        }

        [Fact]
        public void OverwriteVeCreateFileListesiEskiIcerigiSiler()
        {
            var dosya = new FileManager<string>(Yol("metin.txt"));
            dosya.WriteLines(new List<string> { "a", "b", "c" });

            // OverwriteFile drops a, b and c entirely, and the non-ASCII text must come back
            // unchanged.
            dosya.OverwriteFile(new List<string> { "çay" });
            Assert.Equal(new List<string> { "çay" }, dosya.ReadAllLines());

            dosya.CreateFile(new List<string> { "simit", "poğaça" });
            Assert.Equal(new List<string> { "simit", "poğaça" }, dosya.ReadAllLines());
        }

        [Fact]
        public async Task AsenkronYazilanAsenkronOkunur()
        {
            var dosya = new FileManager<double>(Yol("asenkron.txt"));
            await dosya.WriteLineAsync(1.5);
            await dosya.WriteLineAsync(2.25);

            Assert.Equal(new List<double> { 1.5, 2.25 }, await dosya.ReadAllLinesAsync());
        }

        [Fact]
        public void KopyalaTasiSil()
        {
            var dosya = new FileManager<int>(Yol("kaynak.txt"));
            dosya.CreateFile(new List<int> { 42 });

            dosya.CopyFile(Yol("kopya.txt"));
            Assert.Equal(42, new FileManager<int>(Yol("kopya.txt")).ReadLine());

            dosya.MoveFile(Yol("tasinan.txt"));
            // After MoveFile, the same instance reports that the file does not exist. The instance
            // therefore still points at the old path.
            Assert.False(dosya.FileExists());
            var tasinan = new FileManager<int>(Yol("tasinan.txt"));
            Assert.Equal(42, tasinan.ReadLine());

            tasinan.DeleteFile();
            Assert.False(File.Exists(Yol("tasinan.txt")));
        }

        [Fact]
        public void OlmayanDosyaOkunamaz()
        {
            var dosya = new FileManager<int>(Yol("yok.txt"));

            // Assert.Throws matches the exact type, so the read error must be a plain Exception
            // (not a subclass) whose message starts with this prefix.
            var hata = Assert.Throws<Exception>(() => dosya.ReadAllLines());
            Assert.StartsWith("Dosya okuma hatası", hata.Message);
        }

        [Fact]
        public void CevrilemeyenSatirTumOkumayiBozar()
        {
            File.WriteAllLines(Yol("karisik.txt"), new[] { "1", "iki", "3" });
            var dosya = new FileManager<int>(Yol("karisik.txt"));

            // The single unparsable line "iki" fails the whole read; the lines around it are not
            // returned.
            var hata = Assert.Throws<Exception>(() => dosya.ReadAllLines());
            Assert.StartsWith("Dosya okuma hatası", hata.Message);
        }
    }
}
