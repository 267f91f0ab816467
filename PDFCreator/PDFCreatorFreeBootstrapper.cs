/*
 * Configures a SimpleInjector container for the free-edition setup by overriding the Bootstrapper
 * registration hooks for edition properties, workflow steps, banner services, license checking and
 * launch conditions. The base class decides when each hook runs; this class only supplies
 * registrations. The banner services share one BannerOptions instance and two default banners.
 * Each banner builds its WPF view only when its Lazy value is first read.
 */
using System;
using System.IO;
using System.Windows;
using EditionBase;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.Banners.Helper;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.DefaultBanners;
using taldario.PDFCreator.Setup.GUI.LaunchConditions;
using taldario.PDFCreator.Setup.GUI.Workflow;
using SimpleInjector;

namespace PDFCreator
{
    public class PDFCreatorFreeBootstrapper : Bootstrapper
    {
        protected override void RegisterEditionProperties(Container container)
        {
            // As a singleton, every resolution of IEditionProperties returns the same
            // FreeEditionProperties instance.
            container.RegisterSingleton<IEditionProperties, FreeEditionProperties>();
        }

        protected override void RegisterWorkflowSteps(Container container)
        {
            // SimpleInjector keeps registration order, so a resolved IEnumerable<IWorkflowStep>
            // yields StartStep first and FreeFinalStep last.
            container.Collection.Register<IWorkflowStep>(new[]
            {
                typeof(StartStep),
                typeof(ArchitectSecondChanceStep),
                typeof(CheckMsiStep),
                typeof(ProgressAdOfferStep),
                typeof(ErrorStep),
                typeof(FreeFinalStep)
            });
        }

        protected override void RegisterBannerManager(Container container)
        {
            // GetRandomFileName gives a fresh name on each run, so each run points at a different
            // cache path under the current working directory.
            var cacheName = Path.Combine(Environment.CurrentDirectory, "banners-" + Path.GetRandomFileName());
            var options = new BannerOptions(
                url: "https://go.taldario.org/pdfcreator/banners/v1",
                cacheName: cacheName,
                contentDuration: TimeSpan.FromDays(1),
                experiment: "pdfcreator_setup"
                );

            // Registered as an instance, so every component that takes BannerOptions receives this
            // same object.
            container.RegisterInstance(options);

            var trackingParameters = new TrackingParameters("", "", "", "");
            container.RegisterInstance(trackingParameters);

            // Each interface registered here resolves to one shared instance for the container's
            // lifetime.
            container.RegisterSingleton<IBannerManager, OnlineBannerManager>();
            container.RegisterSingleton<IBannerMetricFactory, BannerMetricFactory>();
            container.RegisterSingleton<IWebLinkLauncher, WebLinkLauncher>();
            container.RegisterSingleton<IHashUtil, HashUtil>();
            container.RegisterSingleton<IMachineIdGenerator, MachineIdGenerator>();
            container.RegisterSingleton<IKernel32, Kernel32>();
            container.RegisterSingleton<IUsageStatisticsSender, UsageStatisticsSender>();
            container.RegisterSingleton<IExeBannerArgsReplacer, ExeBannerArgsReplacer>();

            // Both DefaultBanner objects are built once, here, at registration time.
            container.Collection.Register(ProfessionalBanner(), PDFCreatorOnlineBanner());
        }

        protected override void RegisterLicenseChecker(Container container)
        {
            // Unlike the singletons above, this uses the transient lifestyle, so each resolution
            // creates a new builder.
            container.Register<ILicenseCheckerBuilder, EmptyLicenseCheckerBuilder>();
        }

        protected override void RegisterLaunchConditions(Container container)
        {
            container.Collection.Register<ILaunchCondition>(new[]
            {
                typeof(DoNotInstallOnTerminalServerLaunchCondition),
                typeof(CheckUpdateOrExitLaunchCondition),
                typeof(PreLoadBannersLaunchCondition)
            });
        }

        /// <summary>
        /// Builds the fallback banner for the setup_progress slot, valid for any date because its
        /// range spans DateTime.MinValue to DateTime.MaxValue.
        /// </summary>
        private DefaultBanner ProfessionalBanner()
        {
            var definition = new BannerDefinition
            {
                ValidFrom = DateTime.MinValue,
                ValidTill = DateTime.MaxValue,
                Slot = "setup_progress",
                Link = "https://go.taldario.org/pdfcreator/setup/premium-hint",
                Campaign = "pdfcreator_professional_default",
            };

            // The view is created on the first read of Value, and the lambda captures the same
            // definition that is passed to DefaultBanner.
            var template =
                new Lazy<FrameworkElement>(() => new ProfessionalProgressViewBanner(definition));

            return new DefaultBanner(definition, template);
        }

        /// <summary>
        /// Same shape as ProfessionalBanner, but for the setup_final slot with a different view
        /// type and the same Campaign string.
        /// </summary>
        private DefaultBanner PDFCreatorOnlineBanner()
        {
            var definition = new BannerDefinition
            {
                ValidFrom = DateTime.MinValue,
                ValidTill = DateTime.MaxValue,
                Slot = "setup_final",
                Link = "https://go.taldario.org/pdfcreator/setup/pdfcreator-online",
                Campaign = "pdfcreator_professional_default",
            };

            var template =
                new Lazy<FrameworkElement>(() => new PdfCreatorOnlineAwarenessBanner(definition));

            return new DefaultBanner(definition, template);
        }
    }
}
