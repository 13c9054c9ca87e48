/*
 * Fixed entry names that SpbCreator uses for the signing token and the project data inside a
 * package.
 */
namespace SimplePacking.Model.Common.Services.DataPackage
{
    public static class DataPackageWellKnownFiles
    {
        public static string TokenFileName { get; } = "token.dat";
        public static string LegacyProjectFileName { get; } = "project.xml";
    }
}
