/*
 * Prints the contents of a fixed text file, reading it through a method that carries a declarative
 * file-read permission demand. The caller catches the resulting SecurityException and reports the
 * failed demand rather than letting it end the program.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;

namespace DemandDemo
{
    class DemandDemo
    {
        static void Main(string[] args)
        {
            DemandDemo d = new DemandDemo();
            d.CallMethod();
        }

        /// <summary>
        /// The demand covers the whole folder and is checked before the method body runs, so
        /// callers lacking read access never reach the StreamReader.
        /// </summary>
        [FileIOPermissionAttribute(SecurityAction.Demand, Read = @"c:\CASDemo")]
        private void AccessFiles()
        {
            // Place the input into a stream.
            using (StreamReader sr = new StreamReader(@"c:\CASDemo\testfile.txt"))
            {
                // Output the results.
                Console.Write(sr.ReadToEnd() + "\n");
            }
        }

        private void CallMethod()
        {
            try
            {
                AccessFiles();
            }
            catch (SecurityException e)
            {
                // Method names the method whose demand failed, and Demanded gives the permission
                // it required.
                Console.WriteLine("The method {0} does not have permission {1}",
                    e.Method.ToString(), e.Demanded.ToString());
                return;
            }
        }
    }
}
