// Stand-in for the online banner (advertising) service, which is not rebuilt: it serves the default banners only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace taldario.PDFCreator.Setup.Banners
{
    public class BannerOptions
    {
        public BannerOptions(string url, string cacheName, TimeSpan contentDuration, string experiment) { }
    }

    public class TrackingParameters
    {
        public TrackingParameters(string activation, string edition, string machineId, string version) { }
    }

    public class BannerDefinition
    {
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTill { get; set; }
        public string Slot { get; set; }
        public string Link { get; set; }
        public string Campaign { get; set; }
    }

    public class DefaultBanner
    {
        public DefaultBanner(BannerDefinition definition, Lazy<FrameworkElement> template)
        {
            Definition = definition;
            Template = template;
        }

        public BannerDefinition Definition { get; }
        public Lazy<FrameworkElement> Template { get; }
    }

    public interface IBannerManager
    {
        void LoadBanners();

        FrameworkElement GetBanner(string slot);
    }

    public class OnlineBannerManager : IBannerManager
    {
        private readonly IEnumerable<DefaultBanner> _defaultBanners;
        private List<DefaultBanner> _banners = new List<DefaultBanner>();

        public OnlineBannerManager(IEnumerable<DefaultBanner> defaultBanners)
        {
            _defaultBanners = defaultBanners;
        }

        public void LoadBanners() => _banners = _defaultBanners.ToList();

        public FrameworkElement GetBanner(string slot) => _banners.FirstOrDefault(b => b.Definition.Slot == slot)?.Template.Value;
    }
}

namespace taldario.PDFCreator.Setup.Banners.Helper
{
    public interface IBannerMetricFactory { }
    public class BannerMetricFactory : IBannerMetricFactory { }
    public interface IWebLinkLauncher { }
    public class WebLinkLauncher : IWebLinkLauncher { }
    public interface IHashUtil { }
    public class HashUtil : IHashUtil { }
    public interface IMachineIdGenerator { }
    public class MachineIdGenerator : IMachineIdGenerator { }
    public interface IKernel32 { }
    public class Kernel32 : IKernel32 { }
    public interface IUsageStatisticsSender { }
    public class UsageStatisticsSender : IUsageStatisticsSender { }
    public interface IExeBannerArgsReplacer { }
    public class ExeBannerArgsReplacer : IExeBannerArgsReplacer { }
}
