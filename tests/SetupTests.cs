/*
 * Tests the installer runner and the terminal-server check against the real file system and
 * registry. The installer test puts a shell script in place of PDFCreator-Setup.exe; the script
 * writes its arguments to a file and exits with a chosen code. The test class stands in as the
 * interaction invoker and keeps the last interaction it was given.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using taldario.Obsidian;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.LaunchConditions;
using taldario.PDFCreator.Setup.Helper;
using Xunit;

public class SetupTests : IInteractionInvoker
{
    private object _interaction;

    public void Invoke<T>(T interaction) => _interaction = interaction;

    [Fact]
    public void RunsThePDFCreatorInstallerSilentlyAndReturnsItsExitCode()
    {
        var assemblyHelper = new AssemblyHelper(typeof(InnoSetupHelper).Assembly);
        var installer = Path.Combine(assemblyHelper.Directory, "PDFCreator-Setup.exe");
        var arguments = installer + ".args";
        var innoSetupHelper = new InnoSetupHelper(assemblyHelper, new GeneralSetup(), new ProcessStarter());
        // Both a success code and a failure code must come back unchanged from RunInnoSetup.
        foreach (var exitCode in new[] { 0, 3 })
        {
            File.WriteAllText(installer, $"#!/bin/sh\necho \"$@\" > '{arguments}'\nexit {exitCode}\n");
            Process.Start("chmod", $"+x '{installer}'").WaitForExit();
            Assert.Equal(exitCode, innoSetupHelper.RunInnoSetup());
        }
        // A new GeneralSetup has InstallPdfArchitect false, so the task list must end with
        // !pdfarchitect.
        Assert.Matches("^/VERYSILENT /DIR=.*PDFCreator /TASKS=!pdfarchitect$", File.ReadAllText(arguments).Trim());
    }

    [Fact]
    public void RefusesToInstallOnATerminalServer()
    {
        const string terminalServer = @"SYSTEM\CurrentControlSet\Control\Terminal Server";
        var launchCondition = new DoNotInstallOnTerminalServerLaunchCondition(new TerminalServerDetection(), this);
        // Expects the machine to start without TSAppCompat set to 1.
        Assert.True(launchCondition.CheckCondition());
        try
        {
            Registry.LocalMachine.CreateSubKey(terminalServer).SetValue("TSAppCompat", 1);
            Assert.False(launchCondition.CheckCondition());
            // The launch condition must have passed a message interaction to this class's Invoke.
            Assert.IsType<MessageInteraction>(_interaction);
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(terminalServer);
        }
    }
}
