/*
 * Default banners are text blocks that hold one wrapping hyperlink. Clicking the link passes the
 * banner definition's Link to the URL-open command, which starts it as a process. The two concrete
 * banners only supply their text.
 */
using CommonServiceLocator;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Commands;

namespace taldario.PDFCreator.Setup.GUI.DefaultBanners
{
    public abstract class LinkBanner : TextBlock
    {
        protected LinkBanner(BannerDefinition definition, string text)
        {
            TextWrapping = TextWrapping.Wrap;
            // The command is fetched from the service locator while the banner is being built, so
            // the locator must be set up before any banner is created.
            Inlines.Add(new Hyperlink(new Run(text))
            {
                Command = ServiceLocator.Current.GetInstance<IUrlOpenCommand>(),
                CommandParameter = definition.Link
            });
        }
    }

    public class ProfessionalProgressViewBanner : LinkBanner
    {
        public ProfessionalProgressViewBanner(BannerDefinition definition)
            : base(definition, "Need more? Try PDFCreator Professional.")
        {
        }
    }

    public class PdfCreatorOnlineAwarenessBanner : LinkBanner
    {
        public PdfCreatorOnlineAwarenessBanner(BannerDefinition definition)
            : base(definition, "Make PDFs in your browser with PDFCreator Online.")
        {
        }
    }
}
