namespace Localization
{
    /// <summary>
    /// Looks texts up by key in the program's resources; the given text stands in for a missing key.
    /// </summary>
    public sealed class Translator
    {
        public Translator()
        {
        }

        public static string Translate(string key, string text)
        {
            string value = LocalizedResources.GetResourceManager().GetString(key, LocalizedResources.GetResourceCulture());
            return value ?? text;
        }
    }
}
