/*
 * Deserialization targets for A360 JSON:API responses. Every resource shares one shape of id,
 * type, attributes and relationships. Responses wrap either a list or a single resource under
 * data.
 */
using System.Collections.Generic;

namespace SelsaRix.UploaderStorage.A360
{
    /// <summary>
    /// The JSON:API resources of the A360 data management service, with the members the storage
    /// reads: hubs, projects, folders, items, versions and storage objects share one shape.
    /// </summary>
    public class A360Resource
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public A360Attributes Attributes { get; set; }

        public A360Relationships Relationships { get; set; }
    }

    /// <summary>
    /// These empty subclasses only give each resource kind its own type; they add no members.
    /// </summary>
    public class A360Hub : A360Resource
    {
    }

    public class A360Project : A360Resource
    {
    }

    public class A360Item : A360Resource
    {
    }

    public class A360Attributes
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int VersionNumber { get; set; }

        public A360Extension Extension { get; set; }
    }

    public class A360Extension
    {
        public string Type { get; set; }

        public string Version { get; set; }
    }

    public class A360Relationships
    {
        public A360Relationship RootFolder { get; set; }

        /// <summary>
        /// Points at an item resource, as a version's item relationship does in the requests
        /// A360API builds.
        /// </summary>
        public A360Relationship Item { get; set; }
    }

    public class A360Relationship
    {
        public A360Data Data { get; set; }
    }

    public class A360Data
    {
        public string Id { get; set; }

        public string Type { get; set; }
    }

    public class A360List<T>
    {
        public List<T> Data { get; set; }
    }

    public class A360Single<T>
    {
        public T Data { get; set; }
    }
}
