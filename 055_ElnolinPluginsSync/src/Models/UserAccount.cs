/*
 * Holds a user's account data as settable properties: identity, credentials, profile, log-on state
 * and the last reported error. Only UserName and Password raise PropertyChanged when assigned, so
 * bindings to any other property do not refresh when it changes. ReportPropertyChanged is public,
 * so callers can raise the notification for any property name themselves.
 */
using System;
using System.ComponentModel;

namespace Elnolin.Plugins.Sync.Models
{
    public class UserAccount : INotifyPropertyChanged
    {
        private string userName;
        private string password;

        #region Properties

        public string UserId { get; set; }

        public string UserName
        {
            get { return userName; }
            // Notifies on every assignment, even when the new value equals the old one.
            set
            {
                userName = value;
                ReportPropertyChanged("UserName");
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                ReportPropertyChanged("Password");
            }
        }
        public string Email { get; set; }
        public string VerifyEmail { get; set; }
        public string VerifyPassword { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Country { get; set; }
        public string Language { get; set; }
        public bool IsSubscribe { get; set; }

        public bool AutoLogOn { get; set; }

        public bool IsLogOn { get; set; }

        public string LogOnStatus { get; set; }

        public bool IsRegisterSuccessfully { get; set; }

        public bool IsChangeUserDetailSuccessfully { get; set; }

        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorField { get; set; }
        
        public DateTime CreatedTime { get; set; }

        public DateTime ChangedTime { get; set; }

        public DateTime LastLogOnTime { get; set; }
     
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Member Functions
        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached and
        /// does nothing otherwise; the name is not checked against the real properties.
        /// </summary>
        public void ReportPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
