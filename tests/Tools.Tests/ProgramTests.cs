/*
 * Runs the jobs that touch the program folder, the logs and the registry end to end: language
 * fallback and App.ini, plain and encrypted logs, example statistics, and adding and removing the
 * autorun entry. The tests share the program folder, App.ini and the static
 * FileHandle.DevelopMode, so a test that needs a mode sets it itself. The autorun test runs this
 * assembly's Main in a second AppDomain, so that RegistryHandle sees this assembly as the entry
 * assembly. It then reads the results back through GetValue.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// The jobs that use the program folder, the logs and the registry.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Runs RegistryHandle as a program does, with this assembly as the entry assembly.
        /// </summary>
        private static void Main(string[] arArgs)
        {
            // "add" adds the autorun entry; any other first argument removes it.
            if (arArgs[0] == "add")
            {
                RegistryHandle.AddAutoRun();
            }
            else
            {
                RegistryHandle.RemoveAutoRun();
            }
        }

        private static string FindLog(string strText)
        {
            // Searches every dated subfolder for .tmp logs and requires exactly one to contain the
            // text. Single throws on none or several, which is why callers log a fresh GUID.
            return Directory.GetFiles(FileHandle.LogsDirectory, "*" + Constant.ExtensionLogTemp, SearchOption.AllDirectories).Single(m => File.ReadAllText(m).Contains(strText));
        }

        /// <summary>
        /// Closing the key drops Mono's cached copy, so the next read sees what another domain wrote.
        /// </summary>
        private static object GetValue(string strKey, string strName)
        {
            using (RegistryKey rkKey = Registry.LocalMachine.OpenSubKey(strKey))
            {
                return rkKey.GetValue(strName);
            }
        }

        [Fact]
        public void LanguageFallsBackToEnglishAndIsSaved()
        {
            // en-US.json is the only language file, and deleting App.ini leaves no saved language,
            // so with culture fr-FR the lookup must fall back to en-US.
            Directory.CreateDirectory(FileHandle.LangDirectory);
            File.WriteAllText(Path.Combine(FileHandle.LangDirectory, "en-US.json"), "{\"Hello\":\"Hello!\"}");
            File.Delete(FileHandle.GetFile("App.ini", false));
            CultureInfo ciCulture = Thread.CurrentThread.CurrentCulture;
            // The culture is restored in finally, so later tests keep the thread's own culture
            // even when the assertion fails.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                Assert.Equal("Hello!", AppLang.GetString("Hello"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ciCulture;
            }
            // The fallback is saved as LangName in App.ini, and a key missing from the file comes
            // back as itself.
            Assert.Equal("en-US", AppLang.LangName);
            Assert.Equal("en-US", AppIni.GetString("LangName"));
            Assert.Equal("Unknown key", AppLang.GetString("Unknown key"));
        }

        [Fact]
        public void AppIniKeepsOtherKeys()
        {
            // Writing First a second time replaces its value and keeps Second. "a=b" survives
            // because Read splits each line at its first '=', giving key Second and value a=b.
            AppIni.SetString("First", "1");
            AppIni.SetString("Second", "a=b");
            AppIni.SetString("First", "2");
            Assert.Equal("2", AppIni.GetString("First"));
            Assert.Equal("a=b", AppIni.GetString("Second"));
            Assert.Equal(string.Empty, AppIni.GetString("Missing"));
        }

        [Fact]
        public void PlainLogLandsInDatedFolder()
        {
            // Develop mode is set because the log is read back as plain .tmp text. The file must
            // sit in a folder named for today's date.
            FileHandle.DevelopMode = true;
            string strText = Guid.NewGuid().ToString();
            AppLog.Log("LogTest", "Job.Log", strText);
            AppLog.Exception("LogTest", "Job.Exception", new InvalidOperationException(strText));

            string strFile = FindLog(strText);
            string strLog = File.ReadAllText(strFile);
            Assert.Contains("Info$Job.Log$" + strText, strLog);
            Assert.Contains("Exception$Job.Exception$System.InvalidOperationException: " + strText, strLog);
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Path.GetFileName(Path.GetDirectoryName(strFile)));
        }

        [Fact]
        public void EncryptedLogHoldsNoPlainTextAndDecodes()
        {
            // A fresh temp directory keeps this log apart from the program's Logs folder and lets
            // Single find the one file.
            string strDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // An earlier run's log for today.
            string strToday = Directory.CreateDirectory(Path.Combine(strDirectory, DateTime.Now.ToString("yyyy-MM-dd"))).FullName;
            // The earlier file is made with the same EncodeProvider.Encode, so the log writer can
            // decrypt it on its first write and keep "earlier secret" ahead of the new lines.
            File.WriteAllBytes(Path.Combine(strToday, "Encoded" + Constant.ExtensionLog), EncodeProvider.Encode(Encoding.UTF8.GetBytes("earlier secret" + Constant.NewLine)));
            LogHandle lhLog = new LogHandle(strDirectory);
            lhLog.Encode = true;
            lhLog.Log("Encoded", "Job.First", "first secret");
            lhLog.Log("Encoded", "Job.Second", "second secret");

            string strFile = Directory.GetFiles(strDirectory, "*", SearchOption.AllDirectories).Single();
            Assert.Equal("Encoded" + Constant.ExtensionLog, Path.GetFileName(strFile));
            // None of the three secrets may appear as plain text in the encrypted file.
            Assert.DoesNotContain("secret", File.ReadAllText(strFile));

            LogDecode.Decode(strFile, strFile + ".txt");
            string[] arLines = File.ReadAllLines(strFile + ".txt");
            // Three lines: the earlier one unchanged, then the two events in order. Each new line
            // ends with the level, a space, and the Info$method$text message.
            Assert.Equal(3, arLines.Length);
            Assert.Equal("earlier secret", arLines[0]);
            Assert.EndsWith("Info Info$Job.First$first secret", arLines[1]);
            Assert.EndsWith("Info Info$Job.Second$second secret", arLines[2]);
            Directory.Delete(strDirectory, true);
        }

        [Fact]
        public void StatisticsCountOnlyInDevelopMode()
        {
            // With DevelopMode off, Hidden is never counted; it is switched on before the rest so
            // they count.
            string strId = Guid.NewGuid().ToString();
            FileHandle.DevelopMode = false;
            ExampleStatistics.AddExample(strId + "Hidden");
            FileHandle.DevelopMode = true;
            ExampleStatistics.AddExample(strId + "Once");
            ExampleStatistics.AddExample(strId + "Twice");
            ExampleStatistics.AddExample(strId + "Twice");
            ExampleStatistics.AddExample(strId + "Removed");
            ExampleStatistics.RemoveExample(strId + "Removed");
            // The printout lists higher counts first: Twice 2, Once 1, Removed 0. Removing an
            // example drops its count to zero but keeps its entry.
            ExampleStatistics.PrintExampleStatistics();

            string strLog = File.ReadAllText(FindLog(strId));
            Assert.Contains(strId + "Twice [ 2 ]" + Constant.NewLine + strId + "Once [ 1 ]" + Constant.NewLine + strId + "Removed [ 0 ]", strLog);
            Assert.DoesNotContain(strId + "Hidden", strLog);
        }

        [Fact]
        public void AutoRunIsAddedAndRemoved()
        {
            // MONO_REGISTRY_PATH points Mono's file-based registry at a fresh temp folder. The Run
            // key must exist before the job writes to it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            string strRun = @"Software\Microsoft\Windows\CurrentVersion\Run";
            Registry.LocalMachine.CreateSubKey(strRun).Close();
            // The FIPS policy starts enabled, and after "add" it must read 0, so AddAutoRun also
            // turns that setting off.
            string strFips = @"System\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy";
            using (RegistryKey rkFips = Registry.LocalMachine.CreateSubKey(strFips))
            {
                rkFips.SetValue("Enabled", 1);
            }
            string strExe = typeof(ProgramTests).Assembly.Location;

            // The second domain, based in this folder, runs this assembly's Main as the entry
            // assembly. The Run value is therefore named Tools.Tests and holds this assembly's
            // path.
            AppDomain adProgram = AppDomain.CreateDomain("Program", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            adProgram.ExecuteAssembly(strExe, new string[] { "add" });
            Assert.Equal(0, GetValue(strFips, "Enabled"));
            Assert.Equal(strExe, GetValue(strRun, "Tools.Tests"));

            // Removal deletes the Run value, so reading it gives null. The domain is unloaded only
            // after both runs.
            adProgram.ExecuteAssembly(strExe, new string[] { "remove" });
            Assert.Null(GetValue(strRun, "Tools.Tests"));
            AppDomain.Unload(adProgram);
        }
    }
}
