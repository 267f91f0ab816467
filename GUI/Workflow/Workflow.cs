/*
 * Defines the setup's steps. Each step decides through IsRequired whether it runs, then fills the
 * shared view. The start step records the PDF Architect choice in the shared setup object, and the
 * second-chance step repeats that page only if the box was cleared. The MSI check and the install
 * step write an error message into the shared status, and the error step runs only when one is
 * set. Because IsRequired is checked just before each step runs, the order of the steps decides
 * what each one sees.
 */
using Microsoft.Win32;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Installer;

namespace taldario.PDFCreator.Setup.GUI.Workflow
{
    public interface IWorkflowStep
    {
        bool IsRequired { get; }

        Task Run(ContentControl view);
    }

    public abstract class WorkflowStep : IWorkflowStep
    {
        public virtual bool IsRequired => true;

        public abstract Task Run(ContentControl view);

        // Shows a page in the view; its task completes on a click of its button.
        protected Task ShowPage(ContentControl view, string text, string buttonText, params UIElement[] controls)
        {
            // The page's task completes from the button's click handler; TrySetResult ignores
            // every click after the first.
            var clicked = new TaskCompletionSource<bool>();
            var page = new StackPanel { Margin = new Thickness(0, 10, 0, 0) };
            page.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap });
            foreach (var control in controls)
                page.Children.Add(control);
            // With a null button text the page gets no button, so its task never completes and
            // must not be awaited.
            if (buttonText != null)
            {
                var button = new Button { Content = buttonText, IsDefault = true };
                button.Click += (sender, args) => clicked.TrySetResult(true);
                page.Children.Add(button);
            }
            // Replaces whatever page the view showed before.
            view.Content = page;
            return clicked.Task;
        }
    }

    public class StartStep : WorkflowStep
    {
        protected readonly IGeneralSetup GeneralSetup;

        public StartStep(IGeneralSetup generalSetup)
        {
            GeneralSetup = generalSetup;
        }

        protected virtual string Text => "Welcome! This setup installs PDFCreator Free on your computer.";

        public override async Task Run(ContentControl view)
        {
            var pdfArchitect = new CheckBox { Content = "Also install PDF Architect", IsChecked = true };
            await ShowPage(view, Text, "Install", pdfArchitect);
            // IsChecked is a nullable bool, so an indeterminate box counts as not checked.
            GeneralSetup.InstallPdfArchitect = pdfArchitect.IsChecked == true;
        }
    }

    public class ArchitectSecondChanceStep : StartStep
    {
        public ArchitectSecondChanceStep(IGeneralSetup generalSetup) : base(generalSetup)
        {
        }

        /// <summary>
        /// Runs only if the start page left the box cleared. It reruns the start page with this
        /// text, and the new answer overwrites the earlier choice.
        /// </summary>
        public override bool IsRequired => !GeneralSetup.InstallPdfArchitect;

        protected override string Text => "Are you sure? PDF Architect lets you edit, convert and merge your PDF files for free.";
    }

    public class CheckMsiStep : WorkflowStep
    {
        private readonly ISetupStatusProvider _setupStatusProvider;

        public CheckMsiStep(ISetupStatusProvider setupStatusProvider)
        {
            _setupStatusProvider = setupStatusProvider;
        }

        public override Task Run(ContentControl view)
        {
            // A missing Uninstall key gives null and the check is skipped. An entry counts as an
            // MSI install when its DisplayName starts with PDFCreator and its WindowsInstaller
            // value is the integer 1, for example DisplayName "PDFCreator 4" with WindowsInstaller
            // 1. A subkey that cannot be opened interpolates to an empty string and fails
            // StartsWith, so key is never null by the time the second GetValue runs.
            var uninstall = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
            if (uninstall != null && uninstall.GetSubKeyNames().Select(uninstall.OpenSubKey).Any(key =>
                    $"{key?.GetValue("DisplayName")}".StartsWith("PDFCreator") && Equals(key.GetValue("WindowsInstaller"), 1)))
                _setupStatusProvider.ErrorMessage = "PDFCreator was installed from an MSI package. Please uninstall it first.";
            // Shows nothing and finishes at once. Its only effect is the error message, which
            // makes later steps skip the install and show the error page.
            return Task.CompletedTask;
        }
    }

    public class ProgressAdOfferStep : WorkflowStep
    {
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly IInnoSetupHelper _innoSetupHelper;
        private readonly IBannerManager _bannerManager;

        public ProgressAdOfferStep(ISetupStatusProvider setupStatusProvider, IInnoSetupHelper innoSetupHelper, IBannerManager bannerManager)
        {
            _setupStatusProvider = setupStatusProvider;
            _innoSetupHelper = innoSetupHelper;
            _bannerManager = bannerManager;
        }

        /// <summary>
        /// Skipped once an error is set, for example by the MSI check.
        /// </summary>
        public override bool IsRequired => _setupStatusProvider.ErrorMessage == null;

        public override async Task Run(ContentControl view)
        {
            // The page has no button, so its task never completes and is discarded instead of
            // awaited.
            _ = ShowPage(view, "PDFCreator is being installed...", null,
                new ProgressBar { IsIndeterminate = true, Height = 16 }, _bannerManager.GetBanner("setup_progress"));
            // The blocking installer run goes to a thread-pool thread, and the await returns to
            // the UI thread before the message is set.
            var exitCode = await Task.Run(() => _innoSetupHelper.RunInnoSetup());
            if (exitCode != 0)
                _setupStatusProvider.ErrorMessage = $"The installation of PDFCreator failed (exit code {exitCode}).";
        }
    }

    public class ErrorStep : WorkflowStep
    {
        private readonly ISetupStatusProvider _setupStatusProvider;

        public ErrorStep(ISetupStatusProvider setupStatusProvider)
        {
            _setupStatusProvider = setupStatusProvider;
        }

        /// <summary>
        /// Runs only when an earlier step set a message, and shows that message with a Close
        /// button.
        /// </summary>
        public override bool IsRequired => _setupStatusProvider.ErrorMessage != null;

        public override Task Run(ContentControl view) => ShowPage(view, _setupStatusProvider.ErrorMessage, "Close");
    }
}
