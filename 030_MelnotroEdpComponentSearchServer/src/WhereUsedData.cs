/*
 * Base where-used entry that wraps one effective vault item revision, its usage count and its
 * content type. Name and release date come from the revision and are virtual, so subclasses can
 * derive them elsewhere. The preview is built on a background task in four steps: preview-image
 * prefixes are read from the revision, each prefix expands to two image keys, the vault turns the
 * keys into download URLs, and the first URL is returned. Any exception becomes an unsuccessful
 * preview. NavigateToRevision sends a navigation command with the vault GUID and revision HRID
 * through the message router.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedData : IWhereUsedData
    {
        private VaultClient vaultClient;

        public WhereUsedData(VaultClient vaultClient, VaultItemRevision effectiveRevision, int timesUsed, WhereUsedContentType contentType)
        {
            this.vaultClient = vaultClient;
            EffectiveRevision = effectiveRevision;

            TimesUsed = timesUsed;
            ContentType = contentType;
            // A revision that is not active is reported as soft deleted; the public setter lets
            // callers change this later.
            IsItemSoftDeleted = !effectiveRevision.IsActive;
        }

        public bool IsItemSoftDeleted { get; set; }
        protected VaultItemRevision EffectiveRevision { get; private set; }

        public virtual string Name => EffectiveRevision.ItemHRID;
        /// <summary>
        /// Evaluated on every read, so an override that queries a server does so each time.
        /// </summary>
        public virtual DateTime ReleaseDate => DoGetReleaseTime();
        public int TimesUsed { get; }
        public WhereUsedContentType ContentType { get; }

        public async Task<IWhereUsedPreview> GetWhereUsedPreviewAsync()
        {
            // DoGetWhereUsedPreview is synchronous and may call the vault, so it runs on a
            // thread-pool task and the caller's thread is not blocked meanwhile.
            return await Task.Factory.StartNew(DoGetWhereUsedPreview);
        }

        public void NavigateToRevision()
        {
            var vaultGuid = vaultClient.Guid;
            var hrid = EffectiveRevision.HRID;

            DXP.Utils.MessageRouterSendCommandToModule("EDesignData:NavigateToItem_URL", $"Vault={vaultGuid}&HRID={hrid}", null);
        }

        protected virtual WhereUsedPreview DoGetWhereUsedPreview()
        {
            // Example: prefixes "1" and "2D" give four keys under ItemRevisions/{guid}/, in this
            // order: 1-S.png, 1-F.png, 2D-S.png and 2D-F.png.
            var imageKeys = GetPrefixes(EffectiveRevision)
                .SelectMany(p => GetImageKey(EffectiveRevision.GUID, p))
                .ToList();

            return GetImagesDownloadsUrl(imageKeys);
        }

        protected virtual DateTime DoGetReleaseTime() => EffectiveRevision.ReleaseDate;

        private IEnumerable<string> GetImageKey(string guid, string prefix)
        {
            // An empty prefix drops the dash, so the keys become ItemRevisions/{guid}/S.png and
            // ItemRevisions/{guid}/F.png.
            var separator = string.IsNullOrEmpty(prefix) ? string.Empty : "-";

            var startPath = "ItemRevisions/" + guid + "/" + prefix + separator;

            yield return startPath + "S.png";
            yield return startPath + "F.png";
        }

        private WhereUsedPreview GetImagesDownloadsUrl(List<string> imageKeys)
        {
            try
            {
                var imagesUrls = vaultClient.GetImageDownloadUrls(imageKeys).ToList();
                // Only the first URL is used. An empty result makes the index throw, and the catch
                // below turns that into Success = false.
                return new WhereUsedPreview {Success = true, Url = imagesUrls[0]};
            }
            catch (Exception e)
            {
                return new WhereUsedPreview {Success = false, ErrorMessage = e.Message};
            }
        }

        private IEnumerable<string> GetPrefixes(VaultItemRevision revision)
        {
            if (revision == null)
                yield break;

            // When present, the revision parameter named Available Preview Images lists the
            // prefixes separated by '|'.
            var availablePreviewParameter = revision.RevisionParameters.FirstOrDefault(item => item.HRID == "Available Preview Images");

            if (availablePreviewParameter == null)
            {
                // Without that parameter, two specific content-type GUIDs choose fixed prefixes
                // and any other type falls back to the empty prefix, so exactly one prefix is
                // yielded.
                if (revision.ContentTypeGUID == "CB22DA24-E317-11DF-B822-12313F0024A2")
                {
                    yield return "1";
                }
                else if (revision.ContentTypeGUID == "CB09A478-E317-11DF-B822-12313F0024A2")
                {
                    yield return "2D";
                }
                else
                {
                    yield return string.Empty;
                }
                yield break;
            }

            // A parameter that is present but empty yields the single empty prefix rather than
            // none.
            if (string.IsNullOrEmpty(availablePreviewParameter.ParameterValue))
            {
                yield return string.Empty;
                yield break;
            }

            // Each piece is yielded as it stands, so the empty piece from a value such as "1||2D"
            // also produces the unprefixed keys.
            var symbols = availablePreviewParameter.ParameterValue.Split('|');
            foreach (var symbol in symbols)
            {
                yield return symbol;
            }
        }
    }
}
