/*
 * Launch conditions are checks that return true to let the setup go on. One blocks terminal
 * servers and tells the user why through a message interaction, one always passes, and one loads
 * the banners before the workflow asks for them.
 */
using taldario.Obsidian;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.Helper;

namespace taldario.PDFCreator.Setup.GUI.LaunchConditions
{
    public interface ILaunchCondition
    {
        bool CheckCondition();
    }

    public class DoNotInstallOnTerminalServerLaunchCondition : ILaunchCondition
    {
        private readonly ITerminalServerDetection _terminalServerDetection;
        private readonly IInteractionInvoker _interactionInvoker;

        public DoNotInstallOnTerminalServerLaunchCondition(ITerminalServerDetection terminalServerDetection, IInteractionInvoker interactionInvoker)
        {
            _terminalServerDetection = terminalServerDetection;
            _interactionInvoker = interactionInvoker;
        }

        /// <summary>
        /// Returns true at once on an ordinary machine. On a terminal server it first shows the
        /// message as a modal dialog through the invoker and only then returns false.
        /// </summary>
        public bool CheckCondition()
        {
            if (!_terminalServerDetection.IsTerminalServer())
                return true;

            _interactionInvoker.Invoke(new MessageInteraction("PDFCreator Free can not be installed on a terminal server."));
            return false;
        }
    }

    // The update check is left out.
    public class CheckUpdateOrExitLaunchCondition : ILaunchCondition
    {
        public bool CheckCondition() => true;
    }

    public class PreLoadBannersLaunchCondition : ILaunchCondition
    {
        private readonly IBannerManager _bannerManager;

        public PreLoadBannersLaunchCondition(IBannerManager bannerManager)
        {
            _bannerManager = bannerManager;
        }

        /// <summary>
        /// With the banner manager shown here, GetBanner gives null for every slot until
        /// LoadBanners has run, so this must come before any step that shows a banner.
        /// </summary>
        public bool CheckCondition()
        {
            _bannerManager.LoadBanners();
            return true;
        }
    }
}
