/*
 * Tests three parts of the framework toolkit. CommonLocations derives an application name and
 * local data folder from an application policy and refreshes them when the policy raises Changed.
 * The static Logger writes to a file only after ShallLogToFile is set. Extension methods sort
 * exceptions into COM-related and IO-related ones. Policy is a settable fake of the policy
 * interface.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Ellemex.Framework.Toolkit;
using Xunit;

namespace Suite.Tests.P045
{
    public class ToolkitTests
    {
        class Policy : IApplicationPolicy
        {
            public string Generation = "11", ProductLine = "Ellemex", AppId = "87";
            public event EventHandler Changed;
            /// <summary>
            /// Changed is invoked without a null check, so this works only after CommonLocations
            /// has subscribed.
            /// </summary>
            public void RaiseChanged() { Changed(this, EventArgs.Empty); }
            public string GetGeneration() { return Generation; }
            public string GetProductLine() { return ProductLine; }
            public string GetApplicationId() { return AppId; }
            public ApplicationFlavour GetFlavour() { return ApplicationFlavour.Standard; }
            public CultureInfo FindAvailableCulture(string culture) { return new CultureInfo(culture); }
            public bool LaunchHelp(CultureInfo startCulture) { return false; }
            public object GetUnderlyingObject(string name) { return null; }
            public bool Initialize() { return true; }
            public bool Uninitialize() { return true; }
            public string GetApplicationName() { return null; }
            public string GetProductName() { return null; }
            public Uri GetLicenseWeblink(int linkId, CultureInfo ci) { return null; }
        }

        /// <summary>
        /// The expected folders are built on the current user's local application data folder.
        /// </summary>
        static readonly string AppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        [Fact]
        public void CommonLocations_GivesPerApplicationFolder_AndRereadsOnPolicyChange()
        {
            var policy = new Policy();
            var locations = new CommonLocations(policy);
            // Application id "87" gives the name "Info Nugget", and the folder is that name under
            // "Ellemex".
            Assert.Equal("Info Nugget", locations.ApplicationName);
            Assert.Equal(Path.Combine(AppData, "Ellemex", "Info Nugget"), locations.LocalApplicationDataFolder);

            policy.ProductLine = "WPF Examples";
            policy.AppId = "Demo";
            policy.RaiseChanged();
            // The folder follows the new id "Demo" but stays under "Ellemex" even though the
            // product line changed.
            Assert.Equal(Path.Combine(AppData, "Ellemex", "Demo"), locations.LocalApplicationDataFolder);

            policy.ProductLine = null;
            policy.RaiseChanged();
            // Without a product line, both name and folder become null instead of throwing.
            Assert.Null(locations.ApplicationName);
            Assert.Null(locations.LocalApplicationDataFolder);
        }

        [Fact]
        public void CommonLocations_UnknownApplicationOrMissingPolicy_Throws()
        {
            // An id with no known name throws during construction, and so does a missing policy.
            Assert.Throws<FrameworkException>(() => new CommonLocations(new Policy { AppId = "999" }));
            Assert.Throws<FrameworkException>(() => new CommonLocations(null));
        }

        [Fact]
        public void Logger_WritesCallerAndDataToFileOnlyWhenAsked()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            Logger.LogFile = file;
            try
            {
                // While ShallLogToFile is still false, an error is neither written nor creates the
                // file.
                Logger.Error("not written");
                Assert.False(File.Exists(file));

                Logger.ShallLogToFile = true;
                Logger.Warn("disk full", 42, null);
                // The line starts with the caller's full type name and method name, then the
                // message and each data item, each followed by "; ", with null shown as "(null)".
                Assert.Equal(typeof(ToolkitTests).FullName + ".Logger_WritesCallerAndDataToFileOnlyWhenAsked; disk full; 42; (null); ",
                    File.ReadAllText(file).TrimEnd('\r', '\n'));
            }
            finally
            {
                // ShallLogToFile is static, so it is reset here to keep later tests from writing
                // to this file.
                Logger.ShallLogToFile = false;
                File.Delete(file);
            }
        }

        [Fact]
        public void ExceptionClassification_SeparatesComAndIOFailuresFromOthers()
        {
            Assert.True(new COMException("x", -1).IsComException());
            Assert.True(new InvalidComObjectException().IsComException());
            // SEHException shares the ExternalException base with COMException, yet it is not
            // counted as COM-related.
            Assert.False(new SEHException().IsComException());
            Assert.False(new IOException().IsComException());

            Assert.True(new FileNotFoundException().IsIORelatedException());
            Assert.True(new PathTooLongException().IsIORelatedException());
            Assert.True(new UnauthorizedAccessException().IsIORelatedException());
            // ArgumentException counts as IO-related, while COMException below does not.
            Assert.True(new ArgumentException().IsIORelatedException());
            Assert.False(new InvalidOperationException().IsIORelatedException());
            Assert.False(new COMException().IsIORelatedException());

            // A null receiver is rejected with ArgumentNullException rather than a
            // NullReferenceException.
            Assert.Throws<ArgumentNullException>(() => ((Exception)null).IsComException());
        }
    }
}
