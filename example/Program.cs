/*
 * Command-line entry point that opens the given SQLite file, installs the user environment for the
 * given user id (or 1), runs the template migration, and prints its result and status.
 */
using System;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Migration;

namespace Gartetix.GartetixX.Example
{
    /// <summary>
    /// Runs the template migration on a database file: Example DATABASE_FILE [USER_ID]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] aArgs)
        {
            if (aArgs.Length < 1)
            {
                Console.Error.WriteLine("usage: Gartetix.GartetixX.Example DATABASE_FILE [USER_ID]");
                return 2;
            }
            CurrentState.OpenDatabase(aArgs[0]);
            // int.Parse throws on a non-numeric second argument.
            RightsManager.UserEnvironment = new CurrentUserEnvironment(aArgs.Length > 1 ? int.Parse(aArgs[1]) : 1);

            Status_TemplateMigration lStatus;
            bool lResult = MigrateGartetix7.MigrateGartetix7Templates(RightsManager.UserEnvironment, out lStatus);
            Console.WriteLine(lResult + " " + lStatus);
            // Exit codes: 0 migration succeeded, 1 it returned false, 2 usage error.
            return lResult ? 0 : 1;
        }
    }
}
