/*
 * Runs a device driver installer once a Windows Installer commit completes. InstallerClass
 * subscribes to its own Committed event. The handler starts cmd.exe from the assembly's folder,
 * which runs DeviceInstall.exe on an .inf file and then blocks until the shell exits.
 * testClass.test repeats the same launch. Both set the working directory to the assembly folder
 * first, so the relative names in the arguments resolve there. Exceptions from the launch are
 * caught and discarded.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.ComponentModel;
using System.Configuration.Install;
using System.Configuration;

namespace OffLine.Installer
{
    public class testClass
    {
        public testClass()
        {
        }

        public void test()
        {
            try
            {
                // Same sequence as MyInstaller_Committed, callable directly without an install
                // context.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                string path = "\\cmd.exe";
                string arguments = "/c DeviceInstall.exe MELVANIX_Crimping.inf";
                ProcessStartInfo startInfo = new
                   ProcessStartInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + path);
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.Verb = "runas";//管理者として起動
                startInfo.Arguments = arguments;

                try
                {
                    using (Process p = Process.Start(startInfo))
                    {
                        Thread.Sleep(5000);
                        p.WaitForExit();
                    }
                }
                catch (Exception e)
                {

                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// RunInstaller(true) lets installer tooling such as InstallUtil or setup custom actions
    /// discover and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class InstallerClass : System.Configuration.Install.Installer
    {
        public InstallerClass()
            : base()
        {
            // Committed is raised after Commit finishes, so the driver install runs only once the
            // installed files are in place.
            this.Committed += new InstallEventHandler(MyInstaller_Committed);
            this.Committing += new InstallEventHandler(MyInstaller_Committing);
        }

        //Callback Install
        private void MyInstaller_Committing(object sender, InstallEventArgs e)
        {

        }



        public void MyInstaller_Committed(object sender, InstallEventArgs e)
        {
            try
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                string path = "\\cmd.exe";
                string arguments = "/c DeviceInstall.exe MELVANIX_Crimping.inf";
                // The executable path is the assembly folder plus path, so a folder D gives
                // D\cmd.exe; the leading backslash in path supplies the separator.
                ProcessStartInfo startInfo = new
                   ProcessStartInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + path);
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.Verb = "runas";//管理者として起動
                startInfo.Arguments = arguments;

                try
                {
                    using (Process p = Process.Start(startInfo))
                    {
                        // The fixed five-second pause comes before the wait, so the handler takes
                        // at least five seconds even if the shell exits sooner.
                        Thread.Sleep(5000);
                        // The /c switch ends the shell with the driver installer, so WaitForExit
                        // returns once the installer is done.
                        p.WaitForExit();
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        //Override methods
        public override void Install(IDictionary savedState)
        {
            // Install, Commit and Rollback only forward to the base class, whose Commit raises the
            // Committing and Committed events wired above.
            base.Install(savedState);
        }

        public override void Commit(IDictionary savedState)
        {

            base.Commit(savedState);
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }
    }
}
