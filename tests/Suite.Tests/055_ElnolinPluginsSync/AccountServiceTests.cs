using Elnolin.Plugins.Sync.Properties;
using Elnolin.Plugins.Sync.Service;
using Xunit;

namespace Suite.Tests.P055
{
    public class AccountServiceTests
    {
        static AccountServiceStandIn StartService()
        {
            var service = new AccountServiceStandIn();
            service.AddAccount("alice", "secret1", "alice@mail.test", "42");
            Settings.Default.MyEllemexRestAddress = service.BaseAddress;
            return service;
        }

        [Fact]
        public void LogOnWithGoodCredentialsGetsTheAccountAndLogOffEndsIt()
        {
            using (var service = StartService())
            {
                var account = MyEllemexService.Instance.LogOn("alice", "secret1");
                Assert.True(account.IsLogOn);
                Assert.Equal("alice@mail.test", account.Email);
                Assert.Equal("42", account.UserId);

                Assert.False(MyEllemexService.Instance.LogOff().IsLogOn);
                Assert.Equal(new[] { "/user/login", "/user/logout" }, service.Requests);
            }
        }

        [Fact]
        public void LogOnWithWrongPasswordReportsInvalidUserOrPassword()
        {
            using (StartService())
            {
                var account = MyEllemexService.Instance.LogOn("alice", "wrong");
                Assert.False(account.IsLogOn);
                Assert.Equal("InvalidUserOrPassword", account.ErrorCode);
                Assert.Equal("password", account.ErrorField);
            }
        }
    }
}
