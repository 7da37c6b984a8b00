/*
 * Loads reuse items from a fake vault through the server data provider and checks the folder tree
 * it builds. The vault answers each request with a result object and queues it together with the
 * request's callback. Load then fires the queued callbacks in order, including callbacks queued
 * while earlier ones run. The vault also tracks outstanding requests in a pending list through its
 * async result list. Each test fills the folders, revisions, models and links lists before it
 * creates the vault, because the vault's answers read those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Interop;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.DataProvider;
using Rt_EDMS;
using Xunit;

namespace DesignReuse.Tests
{
    /// <summary>
    /// The vault answers each request with a result that the test completes later, as the host
    /// calls back once the server has answered.
    /// </summary>
    public class ServerReuseItemsTests
    {
        /// <summary>
        /// Content type GUID the provider treats as a snippet. The same value turns an update
        /// notification into a release event in the notification tests.
        /// </summary>
        private const string SnippetType = "CC117CB3-AF0B-42E0-B518-02199C8E4578";
        /// <summary>
        /// Content type GUID that marks a revision as a reuse block, whose linked models are
        /// collected under it.
        /// </summary>
        private const string ReuseBlockType = "E9AD78C4-DF30-4278-A945-7C2E422802EA";
        private readonly PluginHost host = new PluginHost();
        /// <summary>
        /// Results the provider has registered and not yet removed. Each test expects this list to
        /// be empty after loading.
        /// </summary>
        private readonly List<IEDM_AsyncResult> pending = new List<IEDM_AsyncResult>();
        /// <summary>
        /// Callback and result pairs in the order the vault was asked. Load completes them in
        /// exactly that order.
        /// </summary>
        private readonly List<Tuple<IEDM_AsyncCallback, IEDM_AsyncResult>> callbacks = new List<Tuple<IEDM_AsyncCallback, IEDM_AsyncResult>>();
        private readonly List<IULB_ItemRevision> revisions = new List<IULB_ItemRevision>();
        private readonly List<IULB_ItemRevision> models = new List<IULB_ItemRevision>();
        private readonly List<IULB_ItemRevisionLink> links = new List<IULB_ItemRevisionLink>();
        private readonly List<IULB_Folder> folders = new List<IULB_Folder>();
        /// <summary>
        /// When set, the items request reports failure with a server message instead of success.
        /// </summary>
        private bool itemsRequestFails;

        /// <summary>
        /// The answers alternate between a member name and its value, so the count must be even. An
        /// odd count makes answers[i + 1] run past the end of the array.
        /// </summary>
        private static T Object<T>(params object[] answers) where T : class
        {
            var value = HostObject.Create<T>();
            for (int i = 0; i < answers.Length; i += 2)
                HostObject.Answer(value, (string)answers[i], answers[i + 1]);
            return value;
        }

        /// <summary>
        /// The name equals the GUID so assertions can name revisions directly. The item GUID is the
        /// same value with "I" in front.
        /// </summary>
        private static IULB_ItemRevision Revision(string guid, string folderGuid, string contentType) =>
            Object<IULB_ItemRevision>("GetGUID", guid, "GetItemGUID", "I" + guid, "GetName", guid, "GetFolderGUID", folderGuid, "GetContentTypeGUID", contentType);

        /// <summary>
        /// The success flag chooses the message: empty on success, the server text on failure. The
        /// pair is recorded so that Load can later hand this result to the callback.
        /// </summary>
        private object Result<T>(object callback, string listMember, object list, bool success = true) where T : class, IEDM_AsyncResult
        {
            var result = Object<T>("GetResult", Object<IEDM_Result>("GetSuccess", success, "GetMessage", success ? "" : "server is down"), listMember, list);
            callbacks.Add(Tuple.Create((IEDM_AsyncCallback)callback, (IEDM_AsyncResult)result));
            return result;
        }

        /// <summary>
        /// Wraps a copy of the items in a list object whose GetEnumerable returns them.
        /// </summary>
        private static object List<TList, T>(IEnumerable<T> items) where TList : class => Object<TList>("GetEnumerable", items.ToList());

        /// <summary>
        /// Builds a vault that supports every feature and allows every suffixed feature for the
        /// user. Its async result list is backed by the pending field.
        /// </summary>
        private IEDMS_Vault Vault()
        {
            var list = Object<IEDM_AsyncResultList>();
            HostObject.Answer(list, "Add", a => { pending.Add((IEDM_AsyncResult)a[0]); return null; });
            HostObject.Answer(list, "Remove", a => { pending.RemoveAll(p => ReferenceEquals(p, a[0])); return null; });
            HostObject.Answer(list, "GetResultCount", a => pending.Count);
            HostObject.Answer(list, "CancelAndClearAll", a => { pending.Clear(); return null; });
            var vault = Object<IEDMS_Vault>("GetVaultGUID", "V1", "GetHRID", "Vault", "IsFeatureSupported", true, "CreateAsyncResultList", list,
                "GetUserDetails", Object<IEDMS_UserDetails>("IsSuffixedFeatureAllowed", true));
            // Only P1 counts as planned, so the provider leaves it out.
            HostObject.Answer(vault, "IsItemRevisionPlanned", a => ((IULB_ItemRevision)a[0]).GetGUID() == "P1");
            // The callback sits at argument index 2 here and at index 3 for the links request.
            // Each request answers from the lists as they are when it is called.
            HostObject.Answer(vault, "GetItemsByContentTypes", a =>
                Result<IULB_ItemsResult>(a[2], "GetItemRevisions", List<IULB_ItemRevisionList, IULB_ItemRevision>(revisions), !itemsRequestFails));
            HostObject.Answer(vault, "GetItemRevisionLinks", a =>
                Result<IULB_ItemRevisionLinksResult>(a[3], "GetItemRevisionLinks", List<IULB_ItemRevisionLinkList, IULB_ItemRevisionLink>(links)));
            // The first argument holds the GUIDs joined by '|'. Only models whose GUID is in that
            // set are returned, so M2 is found only by a lookup by GUID.
            HostObject.Answer(vault, "GetItemRevisionsByGUID", a =>
                Result<IULB_ItemRevisionsResult>(a[2], "GetItemRevisions", List<IULB_ItemRevisionList, IULB_ItemRevision>(models.Where(m => ((string)a[0]).Split('|').Contains(m.GetGUID())))));
            HostObject.Answer(vault, "GetFoldersByGUID", a =>
                Result<IULB_FoldersResult>(a[2], "GetFolders", List<IULB_FolderList, IULB_Folder>(folders.Where(f => ((string)a[0]).Split('|').Contains(f.GetGUID())))));
            return vault;
        }

        /// <summary>
        /// Starts the refresh and then completes the queued requests. Count is read again on every
        /// pass, so follow-up requests made inside a callback (links, models, folders) are
        /// completed in the same loop. If the provider never reports back, the result stays (false,
        /// null).
        /// </summary>
        private (bool, string) Load(IReuseItemsProvider provider)
        {
            (bool, string) outcome = (false, null);
            provider.AsyncRefreshProviderData((p, isSuccess, message) => outcome = (isSuccess, message));
            for (int i = 0; i < callbacks.Count; i++)
                callbacks[i].Item1.HandleResult(callbacks[i].Item2);
            return outcome;
        }

        [Fact]
        public void ServerItemsFormTheirFolderTreeWithoutPlannedRevisionsOrReuseBlockModels()
        {
            // F1 has an empty parent and becomes the only root. F2 (Power) sits below it.
            folders.Add(Object<IULB_Folder>("GetGUID", "F1", "GetHRID", "Root", "GetParentFolderGUID", ""));
            folders.Add(Object<IULB_Folder>("GetGUID", "F2", "GetHRID", "Power", "GetParentFolderGUID", "F1"));
            revisions.Add(Revision("S1", "F2", SnippetType));
            revisions.Add(Revision("B1", "F1", ReuseBlockType));
            // M1 is a snippet in F2, but the first link makes it a model of B1, so it does not
            // appear among Power's items.
            revisions.Add(Revision("M1", "F2", SnippetType));
            revisions.Add(Revision("P1", "F1", SnippetType));
            // M2 exists only in the models list. Its folder F9 is never returned, yet it still
            // joins B1's model list through the second link.
            models.Add(Revision("M2", "F9", SnippetType));
            links.Add(Object<IULB_ItemRevisionLink>("GetLinkTypeGUID", "2A6EB4FA-9718-4A62-A5A4-F702D81C8B14", "GetParentItemRevisionGUID", "B1", "GetChildItemRevisionGUID", "M1"));
            links.Add(Object<IULB_ItemRevisionLink>("GetLinkTypeGUID", "57d7fbbe-96f7-4680-9852-69fb64096b83", "GetParentItemRevisionGUID", "B1", "GetChildItemRevisionGUID", "M2"));
            // A link of any other type adds nothing, so S1 stays a plain item rather than a model
            // of B1.
            links.Add(Object<IULB_ItemRevisionLink>("GetLinkTypeGUID", "00000000-0000-0000-0000-000000000000", "GetParentItemRevisionGUID", "B1", "GetChildItemRevisionGUID", "S1"));
            IReuseItemsProvider provider = ReuseItemsDataProviderFactory.CreateServerProvider(Vault());

            Assert.Equal((true, ""), Load(provider));

            Assert.Equal(ConnectionType.Offline, provider.ConnectionType);
            IReuseItemsFolder root = provider.ReuseItemsFolders.Single();
            Assert.Equal("Root", root.Name);
            IReuseItem block = root.ReuseItems.Single();
            Assert.Equal("B1", block.Name);
            Assert.Equal(new[] { "M1", "M2" }, block.ModelList.Select(m => m.Name));
            Assert.Equal("Power", root.SubFolders.Single().Name);
            Assert.Equal("S1", root.SubFolders.Single().ReuseItems.Single().Name);
            // The flat list holds the root's items before the subfolder's items, and it leaves out
            // P1, M1 and M2.
            Assert.Equal(new[] { "B1", "S1" }, provider.ReuseItems.Select(i => i.Name));
            Assert.Empty(pending);
        }

        [Fact]
        public void AFailedRequestLeavesTheProviderLoadedAndEmptyWithTheServerMessage()
        {
            revisions.Add(Revision("S1", "F2", SnippetType));
            // Only the items request fails, and the provider reports its message as the load
            // result.
            itemsRequestFails = true;
            IReuseItemsProvider provider = ReuseItemsDataProviderFactory.CreateServerProvider(Vault());

            Assert.Equal((false, "server is down"), Load(provider));
            // A failed load still marks the provider as loaded, with no items, and leaves no
            // request pending.
            Assert.True(provider.IsLoaded);
            Assert.Empty(provider.ReuseItems);
            Assert.Empty(pending);
        }
    }
}
