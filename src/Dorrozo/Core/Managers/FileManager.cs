/*
 * Reads and writes one text file as a sequence of lines, one value of T per line: values are
 * written with ToString and read back with Convert.ChangeType from the line text. Every public
 * method opens and closes the file itself, so no handle is held between calls, and the only shared
 * state is the path given to the constructor. The writers that append create the file first when
 * it is absent, while the readers throw when it is absent. Every failure is rethrown as a plain
 * Exception whose message is a Turkish prefix followed by the original message, so callers cannot
 * catch by the original exception type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Dorrozo.Core.Managers
{
    /// <summary>
    /// T has no constraint, but reading works only for types Convert.ChangeType can produce from a
    /// string. With T = int the line "42" reads back as 42, while a line "abc" throws
    /// FormatException, which is rethrown as a plain Exception.
    /// </summary>
    public class FileManager<T>
    {
        /// <summary>
        /// Set once and never checked, so a null or invalid path only fails when a method first
        /// touches the file; MoveFile does not update it.
        /// </summary>
        private readonly string _filePath;

        public FileManager(string filePath)
        {
            _filePath = filePath;
        }

        // Dosya Oluşturma
        public void CreateFile()
        {
            try
            {
                // The check keeps File.Create from truncating an existing file, so calling this on
                // a file that has content leaves the content intact.
                if (!FileExists())
                {
                    // The empty using block disposes the handle File.Create returns, so later
                    // writers can open the file.
                    using (File.Create(_filePath)) { }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya oluşturma hatası: {ex.Message}");
            }
        }

        // Başlangıçta içerik ile dosya oluşturma
        public void CreateFile(List<T> initialContent)
        {
            try
            {
                // Passing append false creates the file or truncates an existing one, so this
                // behaves the same as OverwriteFile; an empty list leaves an empty file.
                using (var writer = new StreamWriter(_filePath, false))
                {
                    foreach (var item in initialContent)
                    {
                        writer.WriteLine(item.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya oluşturma hatası: {ex.Message}");
            }
        }

        // Dosyanın Varlığını Kontrol Etme
        public bool FileExists()
        {
            return File.Exists(_filePath);
        }

        // Dosyanın boş olup olmadığını kontrol etme
        public bool IsFileEmpty()
        {
            try
            {
                // FileInfo.Length throws FileNotFoundException for a missing file, and it arrives
                // as the wrapped Exception; a file holding only a line break has a length above
                // zero and counts as not empty.
                return new FileInfo(_filePath).Length == 0;
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya kontrol hatası: {ex.Message}");
            }
        }

        // Dosya Okuma (Generic Destekli)
        public T ReadLine()
        {
            try
            {
                if (!FileExists())
                {
                    // This is caught by the handler below like any other error, so callers see a
                    // plain Exception whose message ends with the not-found text.
                    throw new FileNotFoundException("Dosya bulunamadı.");
                }

                // A new reader is opened on each call, so repeated calls return the first line
                // every time, not successive lines.
                using (var reader = new StreamReader(_filePath))
                {
                    string line = reader.ReadLine();
                    // An empty file gives null here and so default(T), which is null for string
                    // and 0 for int; a blank first line is the empty string, which converts for
                    // string but throws for int.
                    return line == null ? default : (T)Convert.ChangeType(line, typeof(T));
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya okuma hatası: {ex.Message}");
            }
        }

        // Tüm dosyayı okuma
        public List<T> ReadAllLines()
        {
            try
            {
                if (!FileExists())
                {
                    throw new FileNotFoundException("Dosya bulunamadı.");
                }

                var lines = new List<T>();
                using (var reader = new StreamReader(_filePath))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Lines are converted one at a time, so a single line that fails to
                        // convert discards the whole list, and an empty file yields an empty list.
                        // Values round-trip: WriteLines of 1 and 2 with T = int stores two lines
                        // that read back as [1, 2].
                        lines.Add((T)Convert.ChangeType(line, typeof(T)));
                    }
                }
                return lines;
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya okuma hatası: {ex.Message}");
            }
        }

        // Dosyaya Yazma (Generic Destekli)
        public void WriteLine(T content)
        {
            try
            {
                if (!FileExists())
                {
                    // Creating the file first lets the append below run on a new file as well; the
                    // file is opened and closed on every call, so writing many values one by one
                    // reopens it each time.
                    CreateFile();
                }

                using (var writer = new StreamWriter(_filePath, true))
                {
                    // A null content throws NullReferenceException here, and it is rethrown
                    // wrapped.
                    writer.WriteLine(content.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya yazma hatası: {ex.Message}");
            }
        }

        // Çok satırlı yazma
        public void WriteLines(List<T> contents)
        {
            try
            {
                if (!FileExists())
                {
                    CreateFile();
                }

                // Existing lines are kept and the new ones go after them; an empty list writes
                // nothing but still leaves the file created.
                using (var writer = new StreamWriter(_filePath, true))
                {
                    foreach (var content in contents)
                    {
                        writer.WriteLine(content.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya yazma hatası: {ex.Message}");
            }
        }

        // Dosyaya yazma (mevcut içerikle yer değiştirme)
        public void OverwriteFile(List<T> contents)
        {
            try
            {
                // Passing append false replaces any previous content; a null list throws inside
                // the loop after the file has already been opened and truncated.
                using (var writer = new StreamWriter(_filePath, false))
                {
                    foreach (var content in contents)
                    {
                        writer.WriteLine(content.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya yazma hatası: {ex.Message}");
            }
        }


        // Asenkron Dosya Oluşturma
        public async Task CreateFileAsync()
        {
            try
            {
                if (!FileExists())
                {
                    // Same as CreateFile, except that the flush is awaited before the handle is
                    // disposed.
                    using (var fs = File.Create(_filePath))
                    {
                        await fs.FlushAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya oluşturma hatası: {ex.Message}");
            }
        }

        // Tüm dosyayı Asenkron okuma
        public async Task<List<T>> ReadAllLinesAsync()
        {
            try
            {
                // The existence check and the opening of the reader run synchronously; only the
                // line reads are awaited.
                if (!FileExists())
                {
                    throw new FileNotFoundException("Dosya bulunamadı.");
                }

                var lines = new List<T>();
                using (var reader = new StreamReader(_filePath))
                {
                    string line;
                    while ((line = await reader.ReadLineAsync()) != null)
                    {
                        lines.Add((T)Convert.ChangeType(line, typeof(T)));
                    }
                }
                return lines;
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya okuma hatası: {ex.Message}");
            }
        }

        // Asenkron dosyaya yazma
        public async Task WriteLineAsync(T content)
        {
            try
            {
                if (!FileExists())
                {
                    // Creation is awaited before the writer opens, so the file exists when the
                    // append starts.
                    await CreateFileAsync();
                }

                using (var writer = new StreamWriter(_filePath, true))
                {
                    await writer.WriteLineAsync(content.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya yazma hatası: {ex.Message}");
            }
        }

        // Dosya Silme
        public void DeleteFile()
        {
            try
            {
                // Deleting a missing file does nothing.
                if (FileExists())
                    File.Delete(_filePath);
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya silme hatası: {ex.Message}");
            }
        }

        // Dosya Kopyalama
        public void CopyFile(string destinationPath)
        {
            try
            {
                // Nothing happens when the source is missing; an existing destination is
                // overwritten because the third argument is true. The instance keeps pointing at
                // the source.
                if (FileExists())
                    File.Copy(_filePath, destinationPath, true);
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya kopyalama hatası: {ex.Message}");
            }
        }

        // Dosya Taşıma
        public void MoveFile(string destinationPath)
        {
            try
            {
                // This File.Move overload does not overwrite, so an existing destination throws
                // and the error arrives wrapped. Afterwards _filePath still names the old
                // location, so this instance sees a missing file there: the readers throw and the
                // writers create a new file.
                if (FileExists())
                    File.Move(_filePath, destinationPath);
            }
            catch (Exception ex)
            {
                throw new Exception($"Dosya taşıma hatası: {ex.Message}");
            }
        }
    }
}
