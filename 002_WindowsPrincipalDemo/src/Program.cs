/*
 * Prints whether the current Windows identity is in the built-in Administrator role, then makes it
 * the thread principal and calls a role-guarded method, reporting a refused demand from the caught
 * exception.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;

namespace WindowsPrincipalDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                var currentPrincipal = new WindowsPrincipal(
                    WindowsIdentity.GetCurrent());
                Console.WriteLine(
                    "Is an administrator? {0}", currentPrincipal.IsInRole(
                        WindowsBuiltInRole.Administrator));

                // The role demand on Administrate checks Thread.CurrentPrincipal, so it must be
                // set before the call.
                Thread.CurrentPrincipal = currentPrincipal;
                Administrate();
            }
            catch (SecurityException e)
            {
                Console.WriteLine("Assembly or method does not have permission {0}", e.Demanded.ToString());
            }
            finally
            {
                // Runs on both paths, keeping the console open.
                Console.ReadKey();
            }
        }

        /// <summary>
        /// If the principal lacks this role, the demand throws SecurityException before the body
        /// runs.
        /// </summary>
        [PrincipalPermissionAttribute(
            SecurityAction.Demand, Role = @"BUILTIN\Administrators")]
        static void Administrate()
        {
            Console.WriteLine("Successfully called Administrate() method");
        }
    }
}
