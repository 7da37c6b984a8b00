namespace LibraryMigrator.Server.Utils
{
    public static class WinFormsExtenstions
    {
        /// <summary>
        /// No DevExpress control is in this build, so there is no DevExpress message filter to detach.
        /// </summary>
        public static void DetachDevExpressMessageFilter()
        {
        }
    }
}
