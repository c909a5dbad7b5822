/*
 * Appends a line stamped with the current time to a text file named after logName in a fixed
 * session folder. The folder and file are created first when they are missing. Any exception is
 * caught and written to the console, so a failed log write never reaches the caller.
 */
using System;
using System.IO;

namespace Material.Importer.Utils
{
    public class Logger
    {
        public static void CustomLog(string logName, string message)
        {
            try
            {
                var directoryPath = @"C:\ProgramData\Cyvivia\session";

                // Ensure the directory exists
                if (!Directory.Exists(directoryPath))
                    Directory.CreateDirectory(directoryPath);

                var path = Path.Combine(directoryPath, logName + ".txt");

                // Ensure the file exists
                if (!File.Exists(path))
                    File.Create(path).Close();

                var logMessage = $"[{DateTime.Now}] {message}{Environment.NewLine}";
                File.AppendAllText(path, logMessage);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error writing to log file: " + e.Message);
            }
        }
    }
}
