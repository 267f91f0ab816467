/*
 * The last page of a successful setup. It runs only while no error is set, shows whatever the
 * setup_final banner slot holds, and completes when Finish is clicked, after which the main window
 * closes.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace PDFCreator
{
    public class FreeFinalStep : WorkflowStep
    {
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly IBannerManager _bannerManager;

        public FreeFinalStep(ISetupStatusProvider setupStatusProvider, IBannerManager bannerManager)
        {
            _setupStatusProvider = setupStatusProvider;
            _bannerManager = bannerManager;
        }

        public override bool IsRequired => _setupStatusProvider.ErrorMessage == null;

        public override Task Run(ContentControl view) =>
            ShowPage(view, "PDFCreator Free has been installed.", "Finish", _bannerManager.GetBanner("setup_final"));
    }
}
