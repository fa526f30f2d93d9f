using System;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The signed-in user and the log that works on the user's behalf.
    /// </summary>
    public class CurrentUserEnvironment
    {
        public CurrentUserEnvironment(int aUserID)
        {
            CurrentUser = new User() { UserID = aUserID };
        }

        public User CurrentUser { get; private set; }

        /// <summary>
        /// Writes a log line of aSource, tagged with the current user.
        /// </summary>
        public void Log(ErrorLogLevel aLevel, string aSource, string aMessage, Exception aException = null)
        {
            Gartetix.GartetixX.Log.ErrorLogger.StaticLogger.Log(aLevel, aSource, "User " + CurrentUser.UserID + ": " + aMessage, aException);
        }
    }

    public class User
    {
        public int UserID { get; set; }
    }

    /// <summary>
    /// Holds the environment of the user the program runs for.
    /// </summary>
    public static class RightsManager
    {
        public static CurrentUserEnvironment UserEnvironment { get; set; }
    }
}
