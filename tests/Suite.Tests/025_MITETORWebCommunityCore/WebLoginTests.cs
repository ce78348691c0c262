using System;
using System.Collections.Generic;
using MITETOR.WebCommunity.Core.Model;
using MITETOR.WebCommunity.Core.Model.Data;
using Xunit;

namespace Suite.Tests.P025
{
    public class WebLoginTests
    {
        // The export dialog's login view hands user name and password to the community's sign-in;
        // the web service refuses, and the refusal reaches the login view model as the
        // ApplicationException it shows as "login failed".
        [Fact]
        public void RefusedLoginThrowsAndLeavesTheCommunitySignedOut()
        {
            var login = new CoreFactory().CreateWebAuthentication("youtube", AuthType.Login);

            var refusal = Assert.Throws<ApplicationException>(() => login.StartAuthentication(
                new Dictionary<string, string> { { "username", "user" }, { "password", "secret" } }));

            Assert.Equal("Login failed.", refusal.Message);
            Assert.False(login.IsAuthenticated);
        }
    }
}
