using System;
using System.IO;
using System.Linq;
using Tools;

namespace ToolsExample
{
    /// <summary>
    /// Reads a key from a JSON text, logs the value to an encrypted log, decodes the log and shows
    /// the machine's MAC address. Usage: ToolsExample.exe JSON KEY
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] arArgs)
        {
            // Release mode: logs are encrypted.
            FileHandle.DevelopMode = false;

            string strValue = JsonHandle.GetString(arArgs[0], arArgs[1]);
            Console.WriteLine(AppLang.GetString("JsonValue") + ": " + strValue);

            LogHandle lhLog = new LogHandle(FileHandle.LogsDirectory);
            lhLog.Encode = true;
            lhLog.Log("Example", "Program.Main", strValue);

            string strLogFile = new DirectoryInfo(FileHandle.LogsDirectory).GetFiles("Example" + Constant.ExtensionLog, SearchOption.AllDirectories).OrderBy(m => m.LastWriteTimeUtc).Last().FullName;
            string strDecodeFile = Path.ChangeExtension(strLogFile, ".txt");
            LogDecode.Decode(strLogFile, strDecodeFile);
            Console.WriteLine(AppLang.GetString("DecodedLog") + ": " + File.ReadAllLines(strDecodeFile).Last());

            Console.WriteLine(AppLang.GetString("MacAddress") + ": " + Computer.GetMacAddress());
        }
    }
}
