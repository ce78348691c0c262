/*
 * Declares access to templates: listing template infos, finding one by label, a fallback info,
 * loading a template by identifier into a movie wizard, and applying a menu template to a project.
 */
using System;
using System.Collections.Generic;
using EllemexMovieWizard;

namespace Ellemex.MovieWizardLibrary
{
    public interface ITemplateManager
    {
        IMovieWizardTemplateInfo FallbackMovieWizardTemplateInfo { get; }

        System.Collections.IEnumerable MovieWizardTemplateInfos { get; }

        IMovieWizardTemplateInfo GetMovieWizardTemplateInfo(String templateLabel);

        INeMWTemplate LoadMovieWizardTemplate(ACME.Interop._ACMEGUIDplusVariant templateId, INeMovieWizard movieWizard);

        void ApplyMenuTemplate(ACME.Interop._ACMEGUIDplusVariant templateId, NAE.AEProject project, NAE.IAEParser parser);
    }
}
