/*
 * Defines the web request transport choices and a bitwise flags enum of log levels.
 */
using System;

namespace PlayFab
{
    public enum WebRequestType
    {
        UnityWww,
        HttpWebRequest,
        CustomHttp,
    }

    [Flags]
    public enum PlayFabLogLevel
    {
        None = 0,
        Debug = 1 << 0,
        Info = 1 << 1,
        Warning = 1 << 2,
        Error = 1 << 3,
        /// <summary>
        /// All sets the four level bits together, giving the value 15.
        /// </summary>
        All = Debug | Info | Warning | Error,
    }
}
