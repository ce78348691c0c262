/*
 * Gives details for one community chosen with SetCommunity: its categories, languages, accepted
 * media types, size and duration limits, and account and terms URLs.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
  using System;
  using System.Collections.Generic;

  public interface IWebCommunityInfoProvider
  {
      void SetCommunity(string communityId);

      IDictionary<string, string> SupportedCategories { get; }

      IDictionary<string, string> SupportedLanguages { get; }

      IList<string> AcceptedMediaTypes { get; }

      long MaxAllowedDuration { get; }

      long MaxAllowedSize { get; }

      Uri CreateAccountURL { get; }

      Uri TermsOfUseURL { get; }
  }
}
