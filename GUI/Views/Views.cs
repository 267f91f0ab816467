/*
 * Shows interactions as modal windows and builds the main window that runs the workflow. The
 * invoker looks up the view type registered for an interaction's runtime type. It creates that
 * view with the interaction as the constructor argument and shows it as a dialog. The main window
 * runs each required step in order inside one shared content area, then closes after the last
 * step.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using taldario.Obsidian;
using taldario.Obsidian.Interaction;
using taldario.PDFCreator.Setup.GUI.Controls;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI.Interactions
{
    public class InteractionInvoker : IInteractionInvoker
    {
        /// <summary>
        /// The lookup uses the runtime type, so a subclass of an interaction needs its own
        /// registration. The view needs a public constructor that takes the interaction, and an
        /// unregistered type throws from the registry's dictionary.
        /// </summary>
        public void Invoke<T>(T interaction) =>
            ((Window)Activator.CreateInstance(ViewRegistry.GetViewType(interaction.GetType()), interaction)).ShowDialog();
    }

    public class MessageInteraction
    {
        public MessageInteraction(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class UpdateDownloadInteraction { }

    public class ProxySettingsInteraction { }
}

namespace taldario.PDFCreator.Setup.GUI.Controls
{
    public class ApplicationLogoControl : TextBlock
    {
        /// <summary>
        /// Must be set before any logo control is built, because the constructor reads it; if it is
        /// null, the constructor throws.
        /// </summary>
        public static IEditionProperties EditionProperties { get; set; }

        public ApplicationLogoControl()
        {
            Text = EditionProperties.ApplicationName;
            FontSize = 24;
        }
    }
}

namespace taldario.PDFCreator.Setup.GUI.Views
{
    public class MainWindow : Window
    {
        public MainWindow(IEnumerable<IWorkflowStep> workflowSteps, IEditionProperties editionProperties)
        {
            var view = new ContentControl();
            Title = editionProperties.ApplicationName;
            Width = 480;
            SizeToContent = SizeToContent.Height;
            Content = new StackPanel { Margin = new Thickness(10), Children = { new ApplicationLogoControl(), view } };
            // IsRequired is read only when a step's turn comes, so a step can depend on state set
            // by earlier steps. Each step is awaited before the next starts, and the window closes
            // once every step is done.
            Loaded += async (sender, args) =>
            {
                foreach (var workflowStep in workflowSteps)
                {
                    if (workflowStep.IsRequired)
                        await workflowStep.Run(view);
                }
                Close();
            };
        }
    }

    public class MessageView : Window
    {
        public MessageView(MessageInteraction interaction)
        {
            // The OK button is a cancel button, so pressing Escape or clicking it ends the dialog.
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = new StackPanel
            {
                Margin = new Thickness(10),
                Children = { new TextBlock { Text = interaction.Text }, new Button { Content = "OK", IsCancel = true } }
            };
        }
    }

    public class UpdateDownloadView : Window
    {
        public UpdateDownloadView(UpdateDownloadInteraction interaction) { }
    }

    public class ProxySettingsView : Window
    {
        public ProxySettingsView(ProxySettingsInteraction interaction) { }
    }
}
