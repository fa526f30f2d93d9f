using System.Resources;

namespace Gartetix.GartetixX.Localization
{
    /// <summary>
    /// The program's translated texts (Strings.resx: English, the neutral language; Strings.de.resx:
    /// German). Other languages fall back to English.
    /// </summary>
    public static class ProLocalization
    {
        public static readonly ResourceManager resMan = new ResourceManager("Gartetix.GartetixX.Localization.Strings", typeof(ProLocalization).Assembly);
    }
}
