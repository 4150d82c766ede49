// Stands in for the install-attribution SDK: the parameters of the invite link the app was installed from
// (the inviter uid that INSTALL_INVITER names; none by default).
using System;
using UnityEngine;

namespace Attribution
{
    public static class InstallAgent
    {
        /// <summary>onParams gets the link's parameters ("" for a plain install) on the next frame.</summary>
        public static void GetInstall(Action<string> onParams)
        {
            string inviter = Environment.GetEnvironmentVariable("INSTALL_INVITER") ?? "";
            Player.Post(() => onParams(inviter));
        }
    }
}
