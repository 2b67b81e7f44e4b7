/*
 * Runs the built PSTSplitter.dll as a separate dotnet process on each run, writes the whole
 * gesture script to its standard input up front, and returns everything it printed. Static helpers
 * build the JSON store files and the anonymous folder and message objects that the tests add as
 * mail stores. One App keeps one home folder across all its runs, so files written there by one
 * run remain for the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace PSTSplitter.Tests
{
    /// <summary>
    /// Starts the built program afresh, with HOME in a temporary folder that has a Desktop, and
    /// drives it with gesture lines on standard input.
    /// </summary>
    sealed class App
    {
        public App()
        {
            Home = Directory.CreateTempSubdirectory("pstsplitter").FullName;
            Directory.CreateDirectory(Desktop);
            string home = Home;
            // The path is copied into a local so that the handler deletes this App's folder
            // recursively only when the test process exits; until then every run of this App
            // shares the folder.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(home, true);
        }

        public string Home { get; }

        public string Desktop => Home + "/Desktop";

        public string Report => Desktop + "/TalsaTix/PSTSplitter";

        public string Run(params string[] lines)
        {
            return RunWith(new Dictionary<string, string>(), lines);
        }

        /// <summary>
        /// The given entries are applied after HOME and the AppleInterfaceStyle removal, so they
        /// can override both; for example, passing AppleInterfaceStyle set to Dark turns dark mode
        /// back on for one run.
        /// </summary>
        public string RunWith(Dictionary<string, string> environment, params string[] lines)
        {
            // The dotnet CLI sets DOTNET_HOST_PATH to the dotnet executable it runs under; without
            // it, the name is resolved on PATH.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Home,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PSTSplitter.dll"));
            start.Environment["HOME"] = Home;
            start.Environment.Remove("AppleInterfaceStyle");
            foreach (KeyValuePair<string, string> pair in environment)
            {
                start.Environment[pair.Key] = pair.Value;
            }
            using Process process = Process.Start(start);
            // Standard error is drained asynchronously and thrown away, so a full error pipe
            // cannot block the child while standard output is read to its end.
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            // Lines are joined with newlines plus a final one, and closing the input makes the
            // host's ReadLine return null, so the program stops after the last gesture. Run with
            // no lines still sends one empty line.
            process.StandardInput.Write(string.Join("\n", lines) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            // ReadToEnd returns once the child closes its output; the child then gets up to 120000
            // ms, which is two minutes, to exit before it is killed.
            if (!process.WaitForExit(120000))
            {
                process.Kill();
            }
            return output;
        }

        /// <summary>
        /// Writes a store file with these folders under its root.
        /// </summary>
        public string Store(string path, params object[] folders)
        {
            path = Path.Combine(Home, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(new { DisplayName = "Personal Folders", RootFolder = new { DisplayName = "Top of Personal Folders", SubFolders = folders } }));
            return path;
        }

        public static object Folder(string name, string containerClass, object[] messages, params object[] subFolders)
        {
            return new { DisplayName = name, ContainerClass = containerClass, Messages = messages, SubFolders = subFolders };
        }

        public static object Mail(string subject, string sender = "ann@example.com", string to = "bob@example.com", string date = "2026-03-01", params string[] attachments)
        {
            List<object> files = new List<object>();
            foreach (string name in attachments)
            {
                // Attachment bodies are zero bytes sized from the name: for example, "x.doc" has 5
                // characters, which gives 500 bytes.
                files.Add(new { LongFileName = name, Data = new byte[name.Length * 100] });
            }
            // The date becomes a submit time of 09:00 and a delivery time of 09:05 on that day,
            // and a comma-separated to gives one recipient per name.
            return new
            {
                MessageClass = "IPM.Note", Subject = subject, SenderName = "Sender", SenderEmailAddress = sender,
                Recipients = to.Split(','), DisplayTo = to, DisplayCc = "cc@example.com", DisplayBcc = "",
                Body = "Body of " + subject, ClientSubmitTime = date + "T09:00:00", DeliveryTime = date + "T09:05:00",
                Attachments = files,
            };
        }

        public static object[] Mails(int count, string prefix)
        {
            object[] mails = new object[count];
            for (int i = 0; i < count; i++)
            {
                // Subjects are the prefix plus the index: Mails(3, "a") gives subjects a0, a1 and
                // a2.
                mails[i] = Mail(prefix + i);
            }
            return mails;
        }
    }
}
