/*
 * Wraps system access behind interfaces: the folder of a given assembly, starting processes,
 * reading registry values and setting the UI culture. Several interfaces and classes here have no
 * members.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.Helper
{
    public interface IAssemblyHelper
    {
        string Directory { get; }
    }

    public class AssemblyHelper : IAssemblyHelper
    {
        private readonly Assembly _assembly;

        public AssemblyHelper(Assembly assembly)
        {
            _assembly = assembly;
        }

        /// <summary>
        /// The folder that holds the assembly's file; the installer runner looks for
        /// PDFCreator-Setup.exe there.
        /// </summary>
        public string Directory => Path.GetDirectoryName(_assembly.Location);
    }

    public interface IProcessStarter
    {
        Process Start(string fileName, string arguments = "");
    }

    public class ProcessStarter : IProcessStarter
    {
        public Process Start(string fileName, string arguments = "") => Process.Start(fileName, arguments);
    }

    public static class SystemUtility
    {
        // Looks up the handler of http links once, so that the first link opens at once.
        public static Task InitializeShellAsync() => Task.Run(() => Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command")?.GetValue(""));
    }

    public interface ITerminalServerDetection
    {
        bool IsTerminalServer();
    }

    public class TerminalServerDetection : ITerminalServerDetection
    {
        /// <summary>
        /// A missing value gives the default 0 and a missing key gives null, so both count as no
        /// terminal server. Only an integer 1 counts, not a string "1".
        /// </summary>
        public bool IsTerminalServer() => Equals(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Terminal Server", "TSAppCompat", 0), 1);
    }

    public interface IPDFCreatorVersionHelper { }

    public class PDFCreatorVersionHelper : IPDFCreatorVersionHelper { }

    public interface ILicenseStatusHelper { }

    public class LicenseStatusHelper : ILicenseStatusHelper { }
}

namespace taldario.PDFCreator.Setup.Helper.Translations
{
    public interface ITranslationHelper
    {
        void SetLanguage(string language);
    }

    public class TranslationHelper : ITranslationHelper
    {
        /// <summary>
        /// Sets the UI culture for every thread that has not set its own, for example "de"; an
        /// unknown name throws CultureNotFoundException.
        /// </summary>
        public void SetLanguage(string language) => CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(language);
    }

    public interface ITranslationUpdater { }

    public class TranslationUpdater : ITranslationUpdater { }
}

namespace taldario.PDFCreator.Setup.Shared.Helper
{
    public interface IRuntimeFileLocationProvider { }

    public class RuntimeFileLocationProvider : IRuntimeFileLocationProvider { }
}
