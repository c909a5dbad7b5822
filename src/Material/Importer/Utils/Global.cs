/*
 * Holds static state shared by the commands: the session token, the server choice, and fixed
 * folder and file paths.
 */
using System.IO;

namespace Material.Importer.Utils
{
    public static class Global
    {
        /// <summary>
        /// Materials.Execute sets this from the first line of the token file, and it stays null
        /// until then.
        /// </summary>
        public static string token;

        public static ServerEnum LocalMode = ServerEnum.Production;

        /// <summary>
        /// Returns the address for the current LocalMode, and any value not matched falls through
        /// to the production address.
        /// </summary>
        public static string BaseAddress()
        {
            if (LocalMode == ServerEnum.Production)
                return "https://boq.cyvivia.example/";
            if (LocalMode == ServerEnum.Local)
                return "http://localhost:8000/";
            if (LocalMode == ServerEnum.Herd)
                return "https://boq-herd.cyvivia.example/";
            return "https://boq.cyvivia.example/";
        }

        #region Configurations

        public static string boqDirectoryPath = @"C:\ProgramData\Cyvivia\boq";
        public static string tokenDirectoryPath = @"C:\ProgramData\Cyvivia\session\";
        public static string readTokenFileName = "data.arfx";
        /// <summary>
        /// This is computed once, when the class is first initialized, from the two fields above
        /// it; assigning either of them later leaves it unchanged.
        /// </summary>
        public static string fullTokenPath = Path.Combine(tokenDirectoryPath, readTokenFileName);
        public static string sharedParameterFolderPath = @"C:\ProgramData\Cyvivia\Shared";

        #endregion
    }
}
