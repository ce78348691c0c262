using System;
using System.Threading;
using System.Windows.Threading;
using Elnolin.Plugins.Sync.Properties;
using Elnolin.Plugins.Sync.Service;
using Elnolin.Plugins.Sync.ViewModels;
using Xunit;

namespace Suite.Tests.P055
{
    public class AccountServiceTests
    {
        static AccountServiceStandIn StartService()
        {
            var service = new AccountServiceStandIn();
            // LogOn must return alice's uid "42" as UserId, while newly registered accounts get
            // uids from 101 on.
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
                // This is an exact, ordered match, so any extra call to the service fails the
                // test.
                Assert.Equal(new[] { "/user/login", "/user/logout" }, service.Requests);
            }
        }

        // Runs what the wizard queued for this thread until the condition holds.
        static void WaitFor(Func<bool> condition)
        {
            // Runs at most 200 rounds with a 50 ms sleep each, about ten seconds. On timeout it
            // returns without error, and the assertions that follow fail instead.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                var frame = new DispatcherFrame();
                // The Background-priority callback runs after work queued at higher priority, so
                // PushFrame returns once that work has had its turn.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
                Thread.Sleep(50);
            }
        }

        // The set-up wizard's steps as the dialog's Next runs them: register, send the profile,
        // sign in with the new account.
        [Fact]
        public void SetupRegistersSendsTheProfileAndSignsIn()
        {
            using (var service = StartService())
            {
                var wizard = new SetupDialogViewModel(false);
                var account = wizard.RegisterUserAccount;
                account.Email = "bob@mail.test";
                account.UserName = "bobby";
                account.Password = "secret2";
                wizard.RegisterCaptCha = "k7p2q";
                wizard.IsProcessComplete = false;
                WaitFor(() => wizard.SetupStep == SetupView.UserRegister);

                account.FirstName = "Bob";
                account.LastName = "Stone";
                account.Country = "gb";
                wizard.NextCommand.Execute(null);
                WaitFor(() => wizard.SetupStep == SetupView.LogOn && wizard.IsProcessComplete);

                Assert.True(wizard.ExecuteLogOn());
                Assert.True(Settings.Default.IsLogOn);
                Assert.Equal("Bob Stone", service.Profiles["bobby"]);
                Assert.Equal(new[] { "/user/register", "/user", "/user/login" }, service.Requests);
                // Called after the paths are checked, so /user/logout stays out of the asserted
                // list.
                MyEllemexService.Instance.LogOff();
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
