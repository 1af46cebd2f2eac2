/*
 * Integration tests that start each sample program as its own mono process and check what it
 * prints. Run finds the built .exe by walking up from this test's build folder, prepares a
 * throwaway working folder, optionally holding a test file, captures standard output and deletes
 * the folder. AssertInOrder accepts extra text between the expected fragments but not a change in
 * their order.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs each program as the README starts it: its own .exe under mono, with MONO_IOMAP=all,
    /// empty standard input and a fresh working folder.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Run writes this into testfile.txt, and tests expect the programs to print it back
        /// unchanged.
        /// </summary>
        private const string Text = "Text the test wrote into testfile.txt";
        /// <summary>
        /// Must match the string RiskyType.LowRisk returns.
        /// </summary>
        private const string LowRisk = "LowRisk() needs no permission and succeeded";

        [Fact]
        public void DemandDemoCallsRiskyTypeInBothDomains()
        {
            // On Unix "C:" is just a folder name, so Run creates a folder called C: inside the
            // working folder.
            string output = Run("001_DemandDemo", "C:");
            AssertInOrder(output,
                "RiskyType object in CURRENT APPDOMAIN\n", LowRisk + "\n", Text,
                "RiskyType object in RESTRICTED APPDOMAIN\n", LowRisk + "\n");
        }

        [Fact]
        public void WindowsPrincipalDemoSeesRootAsAdministrator()
        {
            string output = Run("002_WindowsPrincipalDemo", null);
            AssertInOrder(output, "Is an administrator? True\n", "Successfully called Administrate() method\n");
        }

        [Fact]
        public void FileDemandDemoPrintsTheFile()
        {
            // Equal rather than AssertInOrder, so the output must be exactly the file text plus
            // one newline.
            string output = Run("003_DemandDemo", "c:");
            Assert.Equal(Text + "\n", output);
        }

        [Fact]
        public void GenericPrincipalDemoPrintsItsIdentity()
        {
            string output = Run("005_GenericPrincipalDemo", null);
            AssertInOrder(output,
                "The Name is: MyIdentity\n", "The IsAuthenticated is: True\n", "Is this a Manager? False\n");
        }

        [Fact]
        public void RequestMinimumDemoLoadsRiskyInBothDomains()
        {
            string output = Run("006_RequestMinimumDemo", null);
            AssertInOrder(output,
                "Risky assembly loaded in UNRESTRICTED APPDOMAIN\n", LowRisk,
                "Risky assembly loaded in RESTRICTED APPDOMAIN\n", LowRisk);
        }

        /// <summary>
        /// Starts the program from its build output beside this test's, in a new working folder
        /// that holds drive/CASDemo/testfile.txt when drive is given, and returns what it printed.
        /// </summary>
        private static string Run(string program, string drive)
        {
            var testOutput = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // From Tests/bin/<config>/<target>, four Parent steps reach the folder holding every
            // project, and the last two folder names pick the program's matching bin subfolder.
            string root = testOutput.Parent.Parent.Parent.Parent.FullName;
            string exe = Path.Combine(root, program, "bin", testOutput.Parent.Name, testOutput.Name, program + ".exe");
            // A random name gives each run its own empty folder.
            string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(work);
            if (drive != null)
            {
                string casDemo = Directory.CreateDirectory(Path.Combine(work, drive, "CASDemo")).FullName;
                File.WriteAllText(Path.Combine(casDemo, "testfile.txt"), Text);
            }
            try
            {
                var start = new ProcessStartInfo("mono", "\"" + exe + "\"")
                {
                    WorkingDirectory = work,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process process = Process.Start(start))
                {
                    // Closing input at once means a program that reads a key gets end of input
                    // instead of waiting.
                    process.StandardInput.Close();
                    // Reading all output before waiting stops a full pipe from blocking the child
                    // while we wait on it.
                    string output = process.StandardOutput.ReadToEnd();
                    Assert.True(process.WaitForExit(60000), program + " did not end");
                    return output.Replace("\r\n", "\n");
                }
            }
            finally
            {
                // Runs even when an assertion throws, so no folder is left behind.
                Directory.Delete(work, true);
            }
        }

        private static void AssertInOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                // Searching from the end of the previous match enforces order: for output "ab" and
                // parts "b","a", "b" ends at 2 and "a" is then missing.
                int found = output.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "\"" + part + "\" missing after position " + at + " in:\n" + output);
                at = found + part.Length;
            }
        }
    }
}
