/*
 * Collects all service registrations of the setup application in one SimpleInjector container,
 * split into shared registrations and abstract hooks that each edition's concrete subclass fills
 * in. RegisterApplication is the single entry point: it calls the private helpers and the hooks in
 * a fixed sequence, then adds the shared singletons and transient services. Interaction requests
 * are cached per thread through a dictionary captured by the registration delegate. The process
 * starter starts shell initialization when it is first built.
 */
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.Banners.Helper;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.Views;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using SimpleInjector;
using System.Collections.Generic;
using System.Threading;
using SystemInterface;
using SystemWrapper;
using Translatable;

namespace EditionBase
{
    /// <summary>
    /// Subclasses supply edition-specific services through the five abstract hooks, while callers
    /// only use RegisterApplication.
    /// </summary>
    public abstract class Bootstrapper
    {
        protected abstract void RegisterEditionProperties(Container container);

        protected abstract void RegisterWorkflowSteps(Container container);

        protected abstract void RegisterBannerManager(Container container);

        protected abstract void RegisterLicenseChecker(Container container);

        protected abstract void RegisterLaunchConditions(Container container);

        /// <summary>
        /// Must finish before anything is resolved, since SimpleInjector locks the container
        /// against further registrations on its first resolve.
        /// </summary>
        public void RegisterApplication(Container container)
        {
            RegisterTranslation(container);
            RegisterFileLocations(container);
            RegisterSystemInterfaces(container);
            RegisterEditionProperties(container);
            RegisterLicenseChecker(container);
            RegisterBannerManager(container);
            RegisterWorkflowSteps(container);
            RegisterInteractionRequestPerThread(container);
            RegisterLaunchConditions(container);
            RegisterProcessStarter(container);

            container.RegisterSingleton<ISetupStatusProvider, SetupStatusProvider>();
            container.RegisterSingleton<IDefaultInstallPathProvider, DefaultInstallPathProvider>();
            container.RegisterSingleton<ISetupParamsHelper, SetupParamsHelper>();
            container.RegisterSingleton<IInnoSetupHelper, InnoSetupHelper>();
            container.RegisterSingleton<IGeneralSetup, GeneralSetup>();
            container.RegisterSingleton<IPDFCreatorVersionHelper, PDFCreatorVersionHelper>();

            // GetType returns the concrete subclass, so the helper inspects the edition assembly
            // that derives from this class rather than the EditionBase assembly.
            container.RegisterSingleton<IAssemblyHelper>(() => { return new AssemblyHelper(GetType().Assembly); });

            // Register without a lifestyle gives transient services, created anew on each resolve,
            // unlike the singletons above.
            container.Register<IInteractionInvoker, InteractionInvoker>();

            //package independent tools
            container.Register<IPdfArchitectTool, PdfArchitectTool>();
            container.Register<IPrinterInstaller, PrinterInstaller>();

            container.Register<ILicenseStatusHelper, LicenseStatusHelper>();
            container.Register<IUrlOpenCommand, UrlOpenCommand>();

            container.Register<ITerminalServerDetection, TerminalServerDetection>();

            container.RegisterSingleton<IWindowHandleProvider, WindowHandleProvider>();
        }

        private void RegisterProcessStarter(Container container)
        {
            container.RegisterSingleton<IProcessStarter, ProcessStarter>();
            // The initializer runs once the ProcessStarter instance is built, which happens once
            // per container for a singleton; the instance argument is not used.
            container.RegisterInitializer<ProcessStarter>(ps => SystemUtility.InitializeShellAsync());
        }

        private void RegisterTranslation(Container container)
        {
            // One registration object backs both the interface and the concrete type, so resolving
            // either returns the same TranslationFactory instead of two separate singletons.
            var translationRegistration =
                Lifestyle.Singleton.CreateRegistration(() => new TranslationFactory(), container);
            container.AddRegistration(typeof(ITranslationFactory), translationRegistration);
            container.AddRegistration(typeof(TranslationFactory), translationRegistration);

            container.RegisterSingleton<ITranslationHelper, TranslationHelper>();
            container.RegisterSingleton<ITranslationUpdater, TranslationUpdater>();
        }

        private void RegisterFileLocations(Container container)
        {
            container.RegisterSingleton<IRuntimeFileLocationProvider, RuntimeFileLocationProvider>();
        }

        private void RegisterInteractionRequestPerThread(Container container)
        {
            // Captured by the delegate below, so the map lives as long as the container and is
            // shared by every resolve of IInteractionRequest.
            var threadMapping = new Dictionary<Thread, IInteractionRequest>();

            container.Register<IInteractionRequest>(() =>
            {
                var currentThread = Thread.CurrentThread;
                // A thread that already resolved a request gets its earlier instance back; for
                // example, two resolves on the UI thread return one object, while a worker thread
                // gets its own.
                if (threadMapping.ContainsKey(currentThread))
                    return threadMapping[currentThread];

                var interactionRequest = new InteractionRequest();

                threadMapping[currentThread] = interactionRequest;

                return interactionRequest;
            });
        }

        private void RegisterSystemInterfaces(Container container)
        {
            container.Register<IEnvironment, EnvironmentWrap>();
        }
    }
}
