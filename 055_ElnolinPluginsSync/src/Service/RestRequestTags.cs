/*
 * Gathers, in one internal static class, the exact tag strings named for REST requests and
 * responses, grouped by purpose: envelope, credentials, directory and file items, media details,
 * quota, status, errors and account fields. The value of each constant, not its name, is the text
 * that counts, so a value must keep its exact spelling, case and underscores.
 */
namespace Elnolin.Plugins.Sync.Service
{
    internal static class RestRequestTags
    {
        public const string RestTagResponse = "response";
        public const string RestTagRequest = "request";
        public const string RestTagData = "data";

        public const string RestTagNickname = "nickname";
        public const string RestTagPassword = "password";
        public const string RestTagAuthenticated = "authenticated";

        public const string RestTagDirectories = "dirs";
        public const string RestTagFiles = "files";

        public const string RestTagItem = "item";
        public const string RestTagId = "id";
        public const string RestTagMfoId = "mfoid";
        public const string RestTagName = "name";
        public const string RestTagCreatedTime = "created";
        public const string RestTagChangedTime = "changed";
        public const string RestTagLastLoginTime = "lastlogin";

        public const string RestTagPath = "path";
        /// <summary>
        /// Names and values differ here: RestTagDirectoryId holds folder and RestTagDirectoryName
        /// holds dir, so search by value when matching text.
        /// </summary>
        public const string RestTagDirectoryId = "folder";
        public const string RestTagDirectoryName = "dir";
        public const string RestTagServer = "server";
        /// <summary>
        /// RestTagUri holds url, not uri.
        /// </summary>
        public const string RestTagUri = "url";

        public const string RestTagMimeMain = "mimemain";
        public const string RestTagMimeSub = "mimesub";
        public const string RestTagMime = "mime";

        public const string RestTagObscureId = "obscureid";

        public const string RestTagSize = "size";

        public const string RestTagCaption = "caption";
        public const string RestTagDescription = "description";

        public const string RestTagMd5 = "md5";

        public const string RestTagChunkSizeMax = "chunksizemax";

        public const string RestTagRedirect = "redirect";
        public const string RestTagChunk = "chunk";

        public const string RestTagQuota = "quota";
        /// <summary>
        /// These two values use underscores, unlike most tags, and RestTagMaxSize holds size_max,
        /// the reverse of its name's word order.
        /// </summary>
        public const string RestTagMaxSize = "size_max";
        public const string RestTagFreeSize = "size_free";
        
        public const string RestTagUpload = "upload";
        public const string RestTagMediaServer = "mediaserver";
        
        /// <summary>
        /// RestTagUserId holds the short form uid.
        /// </summary>
        public const string RestTagUserId = "uid";
        
        public const string RestTagExtra = "extra";
        public const string RestTagOriginal = "original";
        public const string RestTagMeta = "meta";
        public const string RestTagDuration = "duration";
                
        public const string RestTagStatus = "status";

        /// <summary>
        /// Plural errors and singular error are two distinct values, so they must not be merged.
        /// </summary>
        public const string RestTagErrors = "errors";
        public const string RestTagError = "error";
        public const string RestTagCode = "code";
        public const string RestTagMessage = "message";
        public const string RestTagField = "field";

        /// <summary>
        /// Tags for account fields; the three password tags differ only by their old, new and
        /// retype suffixes.
        /// </summary>
        public const string RestTagCaptcha = "captcha";
        public const string RestTagEmail = "email";
        public const string RestTagCountry = "country";
        public const string RestTagPasswordOld = "passwordold";
        public const string RestTagPasswordNew = "passwordnew";
        public const string RestTagPasswordRetype = "passwordretype";
        public const string RestTagEula = "eula";
        public const string RestTagLang = "lang";
        public const string RestTagForename = "forename";
        public const string RestTagSurname = "surname";
        /// <summary>
        /// RestTagSessionId holds session_id, the only value besides the two size tags that uses an
        /// underscore.
        /// </summary>
        public const string RestTagSessionId = "session_id";
    }
}
