/*
 * Holds fixed Guid identifiers for notifications, as static readonly fields created once when the
 * type initializes.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal class NotificationIdConstants
    {
        public static readonly System.Guid PadEditMode = new System.Guid("419491f5-f86a-40a1-9c09-bb9ef44757a1");

        public static readonly System.Guid MissingFonts = new System.Guid("545990a9-df83-42f9-bf35-310b64dd02d7");

        public static readonly System.Guid ViaTemplateBasedAccumulation = new System.Guid("f59fac70-2d4b-4682-89b4-2740cfd5c62d");

        public static readonly System.Guid PolygonNotPoured = new System.Guid("5f5aa911-a966-477e-94e9-750a28ab1b06");

        /// <summary>
        /// These two literals are written in upper case. System.Guid parsing ignores case, so they
        /// equal the same values written in lower case.
        /// </summary>
        public static readonly System.Guid ViaShieldingCreate = new System.Guid("45C1BE56-9C26-44F4-814B-90134A09C71A");

        public static readonly System.Guid ViaStitchingCreate = new System.Guid("007C1A07-8C8A-42F0-9622-F5FA45EDA287");
    }
}
