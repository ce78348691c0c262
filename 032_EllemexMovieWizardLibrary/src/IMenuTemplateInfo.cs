/*
 * Exposes a scanned menu template's ACME id, aspect ratio, quality and template file path.
 */
using ACME.Interop;

namespace Ellemex.MovieWizardLibrary
{
  public interface IMenuTemplateInfo
  {
    _ACMEGUIDplusVariant GuidPlus { get; }
    TemplateAspectRatio AspectRatio { get; }
    TemplateQuality Quality { get; }
    string TemplateFile { get; }
  }
}
