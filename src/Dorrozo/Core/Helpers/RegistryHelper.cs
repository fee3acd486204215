using Microsoft.Win32;

namespace Dorrozo.Core.Helpers
{
    /// <summary>
    /// Keeps the program's values under HKEY_CURRENT_USER\Software\Dorrozo. Under Mono this is
    /// Mono's own registry store in the user's home folder.
    /// </summary>
    public static class RegistryHelper
    {
        // Okuma: değer yoksa (ya da anahtar hiç yoksa) verilen varsayılan döner
        public static string GetValue(string key, string defaultValue)
        {
            using (RegistryKey anahtar = Registry.CurrentUser.OpenSubKey(@"Software\Dorrozo"))
            {
                return anahtar == null ? defaultValue : (string)anahtar.GetValue(key, defaultValue);
            }
        }

        // Yazma: anahtar yoksa oluşturulur
        public static void SetValue(string key, string value)
        {
            using (RegistryKey anahtar = Registry.CurrentUser.CreateSubKey(@"Software\Dorrozo"))
            {
                anahtar.SetValue(key, value);
            }
        }
    }
}
