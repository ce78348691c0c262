/*
 * Runs the movie wizard template scan in a temporary content folder that holds three empty
 * template files, with no content manager available. The scan lists nothing, keeps Scanned false
 * and raises only TemplateScanFinished, so a second ScanTemplates call scans again. The static
 * content folder is set before the scan and cleared afterwards.
 */
using System.IO;
using System.Linq;
using Ellemex.MovieWizardLibrary;
using Elnolin.Sdk.Helper;
using Xunit;

namespace Suite.Tests.P032
{
    public class TemplateScanTests
    {
        [Fact]
        public void NoTemplateIsListedWithoutTheContentManagerAndTheScanIsRetried()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (var name in new[] { "Wedding_4_3.NMWT", "Wedding_16_9.NMWT", "Classic.SD.4.3.TPL" })
                File.WriteAllText(Path.Combine(folder, name), "");
            SolutionExplorerHelper.EllemexContentFolder = folder;
            try
            {
                var manager = new TemplateManagerAcme();
                int finished = 0, scanned = 0;
                manager.TemplateScanFinished += (s, e) => finished++;
                manager.TemplatesScanned += (s, e) => scanned++;

                manager.ScanTemplates();
                Assert.False(manager.Scanned);
                Assert.Empty(manager.MovieWizardTemplateInfos.Cast<IMovieWizardTemplateInfo>());
                int afterFirst = finished;
                manager.ScanTemplates(); // the count was not recorded, so it scans again
                Assert.True(afterFirst > 0 && finished > afterFirst);
                Assert.Equal(0, scanned);
                Assert.Equal(TemplatePackAvailability.Unknown, new TemplatePackCheckerAcme().Detect());
            }
            finally
            {
                // EllemexContentFolder is static, so it is cleared for other tests before the
                // folder is deleted.
                SolutionExplorerHelper.EllemexContentFolder = null;
                Directory.Delete(folder, true);
            }
        }
    }
}
