/*
 * Holds two static helpers. One asks WMI for the account the background uploader Windows service
 * runs under, and logs and returns null on any failure. The other flattens a CAD entity tree into
 * a list in depth-first pre-order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRix.InternalLogger;
using SelsaRix.Serializer.Model;

namespace SelsaRix.Importer.Helpers
{
    internal class Utils
    {
        public static string GetSelsaRixUploaderServiceName()
        {
            try
            {
                var service = new System.Management.ManagementObject(@"Win32_Service.Name='SelsaRixBackgroundUploader'");
                return service["startname"]?.ToString();
            }
            catch (Exception ex)
            {
                Log.Error("Extractor.GetSelsaRixUploaderServiceName(). Failed to get name of uploader service with message " + ex.Message + ".");
            }

            return null;
        }

        /// <summary>
        /// For root A with items B (which holds C) and D, the result is A, B, C, D. A null root
        /// yields a list holding null when includeRoot is true, else an empty list.
        /// </summary>
        public static List<ICADEntity> GetFlatHierarchy(ICADEntity root, bool includeRoot = true)
        {
            var flatList = new List<ICADEntity>();
            if (includeRoot)
                flatList.Add(root);
            if (root == null)
                return flatList;

            GetFlatHierarchyHelper(root, flatList);
            return flatList;
        }

        private static void GetFlatHierarchyHelper(ICADEntity root, List<ICADEntity> flatList)
        {
            if (root == null)
                return;

            if (root.Items == null || root.Items.Count() == 0)
                return;

            // An entity used by several instances is added once per instance.
            foreach (var item in root.Items)
            {
                flatList.Add(item.Entity);
                GetFlatHierarchyHelper(item.Entity, flatList);
            }
        }
    }
}
