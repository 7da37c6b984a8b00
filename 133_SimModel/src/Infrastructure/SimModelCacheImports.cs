namespace SimModel.Infrastructure
{
    /// <summary>
    /// The document's model cache, whose locations start with "document_sim_cache" (the netlist
    /// generator reads them the same way).
    /// </summary>
    public static class SimModelCacheImports
    {
        private const string CacheLibraryPrefix = "document_sim_cache";

        public static bool IsCacheLibrary(string location)
        {
            return location?.StartsWith(CacheLibraryPrefix) ?? false;
        }
    }
}
