/*
 * Runs the setup. It builds the container through the edition's bootstrapper, sets the UI
 * language, publishes the container to the common service locator and maps interactions to views.
 * It shows the main window only if every launch condition passes. Any exception along the way ends
 * in a message box with its message and stack trace.
 */
using CommonServiceLocator;
using taldario.Obsidian.Interaction;
using SimpleInjector;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Controls;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.LaunchConditions;
using taldario.PDFCreator.Setup.GUI.Views;
using taldario.PDFCreator.Setup.Helper.Translations;
using System;
using System.Globalization;
using System.Windows;

namespace EditionBase
{
    public class ProgramBase
    {
        public static void Main(string[] args, Func<Bootstrapper> getBootstrapperFunc)
        {
            try
            {
                var container = new Container();

                getBootstrapperFunc().RegisterApplication(container);

                // Verification builds every registration to find configuration errors, and here it
                // only runs while a debugger is attached.
                if (System.Diagnostics.Debugger.IsAttached)
                    container.Verify();

                // Passes the two-letter code of the current UI culture, for example de for de-DE.
                container.GetInstance<ITranslationHelper>().SetLanguage(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

                // Lets code without access to the container resolve services through
                // ServiceLocator.
                ServiceLocator.SetLocatorProvider(() => new SimpleServiceLocator(container));

                ViewRegistry.RegisterInteraction(typeof (MessageInteraction), typeof (MessageView));
                ViewRegistry.RegisterInteraction(typeof (ProxySettingsInteraction), typeof (ProxySettingsView));
                ViewRegistry.RegisterInteraction(typeof (UpdateDownloadInteraction), typeof (UpdateDownloadView));

                ApplicationLogoControl.EditionProperties = container.GetInstance<IEditionProperties>();

                if (!CheckLaunchConditions(container))
                    return;

                container.GetInstance<MainWindow>().ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Setup was cancelled or ran into an unexpected error" + ex.Message + " " +
                                ex.StackTrace);
            }
        }

        private static bool CheckLaunchConditions(Container container)
        {
            var launchConditions = container.GetInstance<System.Collections.Generic.IEnumerable<ILaunchCondition>>();
            // Conditions are checked in the order the container yields them, and the loop stops at
            // the first failure, so later ones never run; an empty set returns true.
            foreach (var launchCondition in launchConditions)
            {
                if (!launchCondition.CheckCondition())
                    return false;
            }
            return true;
        }
    }
}
