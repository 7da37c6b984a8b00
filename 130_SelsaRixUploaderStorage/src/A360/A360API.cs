/*
 * Wraps the A360 data management calls used to store files. A file is stored in three steps.
 * CreateFileStorage reserves a storage object, and UploadFile puts the bytes into it. Then either
 * CreateNewFileVersion makes a new item whose first version points at that storage, or
 * UpdateFileVersion adds a version to an existing item. Bodies follow JSON:API and are built by
 * the private helpers.
 */
using System.Collections.Generic;
using System.Linq;
using RestSharp;

namespace SelsaRix.UploaderStorage.A360
{
    /// <summary>
    /// The A360 data management calls: hubs and projects, folder contents, storage objects and the
    /// items and versions that point at them.
    /// </summary>
    public class A360API : CloudApi
    {
        public const string BaseUrl = "https://developer.api.autodesk.com/";

        public A360API(string token) : base(BaseUrl, token)
        {
        }

        public List<A360Hub> GetHubs()
        {
            // A missing response gives null here, not an empty list.
            return Execute<A360List<A360Hub>>(Request("project/v1/hubs", Method.GET))?.Data;
        }

        public List<A360Project> GetProjects(string hubId, string name)
        {
            var request = Request($"project/v1/hubs/{hubId}/projects", Method.GET);
            request.AddQueryParameter("filter[attributes.name]", name);
            // Unlike GetHubs, a missing response gives an empty list. The name filter travels as a
            // query parameter, so the service does the matching.
            return Execute<A360List<A360Project>>(request)?.Data ?? new List<A360Project>();
        }

        /// <summary>
        /// The folder's entries of the given extension type whose name is the given one.
        /// </summary>
        public List<A360Item> GetContent(string projectId, string folderId, string type, string name)
        {
            var items = Execute<A360List<A360Item>>(Request($"data/v1/projects/{projectId}/folders/{folderId}/contents", Method.GET))?.Data;
            // Matching here uses case-sensitive ordinal equality, and either the display name or
            // the name may match. type and name must not be null, because Equals is called on
            // them.
            return (items ?? new List<A360Item>()).Where(i => type.Equals(i.Attributes?.Extension?.Type)
                && (name.Equals(i.Attributes?.DisplayName) || name.Equals(i.Attributes?.Name))).ToList();
        }

        public A360Item CreateNewFolder(string projectId, string parentFolderId, string name)
        {
            var body = Resource("folders", new { name, extension = new { type = "folders:autodesk.core:Folder", version = "1.0" } },
                new { parent = Link("folders", parentFolderId) });
            return Execute<A360Single<A360Item>>(Request($"data/v1/projects/{projectId}/folders", Method.POST, body))?.Data;
        }

        public A360Item CreateFileStorage(string projectId, string folderId, string name)
        {
            var body = Resource("objects", new { name }, new { target = Link("folders", folderId) });
            return Execute<A360Single<A360Item>>(Request($"data/v1/projects/{projectId}/storage", Method.POST, body))?.Data;
        }

        /// <summary>
        /// Sends the bytes to the storage object; its id is "urn:adsk.objects:os.object:bucket/object".
        /// </summary>
        public void UploadFile(string storageId, byte[] bytes)
        {
            // Takes everything after the last colon and splits it at the first slash only.
            // Example: "urn:adsk.objects:os.object:b1/dir/f.dwg" gives bucket "b1" and object
            // "dir/f.dwg". The id needs a slash after its last colon.
            var objectPath = storageId.Substring(storageId.LastIndexOf(':') + 1).Split(new[] { '/' }, 2);
            // The request is built here rather than through Request, and the bearer token is added
            // by hand below. The response is not returned to the caller.
            var request = new RestRequest($"oss/v2/buckets/{objectPath[0]}/objects/{objectPath[1]}", Method.PUT);
            request.AddHeader("Authorization", "Bearer " + Token);
            request.AddParameter("application/octet-stream", bytes, ParameterType.RequestBody);
            Execute<object>(request);
        }

        public A360Item CreateNewFileVersion(string storageId, string projectId, string folderId, string name)
        {
            var body = new
            {
                jsonapi = new { version = "1.0" },
                data = new
                {
                    type = "items",
                    attributes = new { displayName = name, extension = new { type = "items:autodesk.core:File", version = "1.0" } },
                    relationships = new
                    {
                        tip = Link("versions", "1"),
                        parent = Link("folders", folderId)
                    }
                },
                included = new[] { Version(storageId, name, null) }
            };
            return Execute<A360Single<A360Item>>(Request($"data/v1/projects/{projectId}/items", Method.POST, body))?.Data;
        }

        public A360Item UpdateFileVersion(string storageId, string projectId, string itemId, string name)
        {
            // This version carries an item relationship, so it joins the existing item instead of
            // creating a new one.
            var body = new { jsonapi = new { version = "1.0" }, data = Version(storageId, name, itemId) };
            return Execute<A360Single<A360Item>>(Request($"data/v1/projects/{projectId}/versions", Method.POST, body))?.Data;
        }

        private static object Version(string storageId, string name, string itemId)
        {
            return new
            {
                type = "versions",
                id = "1",
                attributes = new { name, extension = new { type = "versions:autodesk.core:File", version = "1.0" } },
                relationships = itemId == null
                    ? (object)new { storage = Link("objects", storageId) }
                    : new { item = Link("items", itemId), storage = Link("objects", storageId) }
            };
        }

        private static object Resource(string type, object attributes, object relationships)
        {
            return new { jsonapi = new { version = "1.0" }, data = new { type, attributes, relationships } };
        }

        private static object Link(string type, string id)
        {
            return new { data = new { type, id } };
        }
    }
}
