/*
 * Reads the Windows security descriptor of testfile.txt from the working directory and prints its
 * owner, then every access rule on the file, with identities shown as account names.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace AccessControlDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            //Get a FileSecurity object that represents the file security and access control list (ACL) entries.
            FileSecurity fileSecurity = File.GetAccessControl("testfile.txt");

            Console.WriteLine("Owner info:");
            // Translating the owner's SID to an NTAccount throws if the SID has no mapped account.
            NTAccount ntAccount = (NTAccount)fileSecurity.GetOwner(typeof(NTAccount));
            Console.WriteLine("Owner is: {0}", ntAccount.ToString());


            Console.WriteLine();
            Console.WriteLine("ACL info:");
            foreach (FileSystemAccessRule rule in fileSecurity.GetAccessRules(
                                                        true,
                                                        true,
                                                        typeof(NTAccount)))
            {
                Console.WriteLine("Owner: {0}", rule.IdentityReference);
                // AccessControlType is Allow or Deny, so a right listed here may be refused rather
                // than granted.
                Console.WriteLine("Right: {0} is {1}", rule.FileSystemRights, rule.AccessControlType);
            }
        }
    }
}
