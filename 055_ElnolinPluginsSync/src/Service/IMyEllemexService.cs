/*
 * Declares the account contract: signing in and out, registration with a captcha and a cookie,
 * profile updates and a connection check.
 */
using Elnolin.Plugins.Sync.Models;
using System;

namespace Elnolin.Plugins.Sync.Service
{
    public interface IMyEllemexService
    {
        UserAccount LogOn(string userName, string password);

        UserAccount LogOff();

        UserAccount Register(UserAccount userAccount, string captCha, string cookie);

        bool UpdateUserProfile(UserAccount userAccount);

        Uri CaptChaUrl();
        
        bool IsConnected();
    }
}
