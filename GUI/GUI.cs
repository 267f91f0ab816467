/*
 * Holds the setup state that the workflow steps share, plus the actions that use it. The state is
 * the choice to install PDF Architect and the error message, which steps set and read. A runner
 * starts the bundled installer silently with that choice and returns its exit code, and a command
 * opens a link by starting it as a process. Several interfaces and classes here have no members.
 */
using System;
using System.IO;
using System.Windows.Input;
using taldario.PDFCreator.Setup.Helper;

namespace taldario.PDFCreator.Setup.GUI
{
    public interface IEditionProperties
    {
        string ApplicationName { get; }
    }

    public interface IGeneralSetup
    {
        bool InstallPdfArchitect { get; set; }
    }

    public class GeneralSetup : IGeneralSetup
    {
        public bool InstallPdfArchitect { get; set; }
    }

    public interface ISetupStatusProvider
    {
        string ErrorMessage { get; set; }
    }

    /// <summary>
    /// A null ErrorMessage means no error so far, and steps test it to decide whether they run. So
    /// steps only see each other's errors if they all get the same instance.
    /// </summary>
    public class SetupStatusProvider : ISetupStatusProvider
    {
        public string ErrorMessage { get; set; }
    }

    public interface ILicenseCheckerBuilder { }

    public class EmptyLicenseCheckerBuilder : ILicenseCheckerBuilder { }

    public interface IWindowHandleProvider { }

    public class WindowHandleProvider : IWindowHandleProvider { }
}

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    public interface IInnoSetupHelper
    {
        int RunInnoSetup();
    }

    public class InnoSetupHelper : IInnoSetupHelper
    {
        private readonly IAssemblyHelper _assemblyHelper;
        private readonly IGeneralSetup _generalSetup;
        private readonly IProcessStarter _processStarter;

        public InnoSetupHelper(IAssemblyHelper assemblyHelper, IGeneralSetup generalSetup, IProcessStarter processStarter)
        {
            _assemblyHelper = assemblyHelper;
            _generalSetup = generalSetup;
            _processStarter = processStarter;
        }

        public int RunInnoSetup()
        {
            // The target is always the PDFCreator folder under Program Files, for example
            // C:\Program Files\PDFCreator; nothing here lets the user pick another folder.
            var installDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "PDFCreator");
            // In Inno Setup's /TASKS list, a leading ! deselects a task, so the installer skips
            // PDF Architect when the choice is false.
            var tasks = _generalSetup.InstallPdfArchitect ? "pdfarchitect" : "!pdfarchitect";
            // The installer must sit next to this assembly. With the choice false, the arguments
            // become /VERYSILENT /DIR="C:\Program Files\PDFCreator" /TASKS=!pdfarchitect.
            var process = _processStarter.Start(Path.Combine(_assemblyHelper.Directory, "PDFCreator-Setup.exe"),
                $"/VERYSILENT /DIR=\"{installDirectory}\" /TASKS={tasks}");
            // Blocks the calling thread until the installer exits; ExitCode can only be read after
            // that.
            process.WaitForExit();
            return process.ExitCode;
        }
    }

    public interface IDefaultInstallPathProvider { }

    public class DefaultInstallPathProvider : IDefaultInstallPathProvider { }

    public interface ISetupParamsHelper { }

    public class SetupParamsHelper : ISetupParamsHelper { }

    public interface IPdfArchitectTool { }

    public class PdfArchitectTool : IPdfArchitectTool { }

    public interface IPrinterInstaller { }

    public class PrinterInstaller : IPrinterInstaller { }
}

namespace taldario.PDFCreator.Setup.GUI.Commands
{
    public interface IUrlOpenCommand : ICommand { }

    public class UrlOpenCommand : IUrlOpenCommand
    {
        private readonly IProcessStarter _processStarter;

        public UrlOpenCommand(IProcessStarter processStarter)
        {
            _processStarter = processStarter;
        }

        /// <summary>
        /// CanExecute never changes, so there is nothing to raise, and the empty accessors drop
        /// every subscriber.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// The parameter is cast to string, so any other non-null type throws InvalidCastException.
        /// </summary>
        public void Execute(object parameter) => _processStarter.Start((string)parameter);
    }
}
