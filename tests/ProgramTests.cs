/*
 * Tests the folder walk. A helper builds a small temporary tree of .cs and text files. One test
 * runs the program's entry point against that tree and checks the printed lines. The other tests
 * call Navigate.Search directly, with delegates that record each folder and file it reports, and
 * check order, bare file names, a folder that does not exist, and a walk with no file delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace MT4Q2
{
    // One class, so the tests run one at a time: the job test changes the working folder and Console.Out.
    public class ProgramTests
    {
        static string NewTree()
        {
            // Each call makes a new tree under a random temp folder, so tests never share files.
            // The last folder is named c:\temp because the job test sets the working folder to its
            // parent and expects that name in the output.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "c:\\temp");
            Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
            File.WriteAllText(Path.Combine(root, "a.cs"), "");
            // notes.txt must never match *.cs; the tests check that it is not reported.
            File.WriteAllText(Path.Combine(root, "notes.txt"), "");
            File.WriteAllText(Path.Combine(root, "sub", "b.cs"), "");
            File.WriteAllText(Path.Combine(root, "sub", "deeper", "c.cs"), "");
            return root;
        }

        [Fact]
        public void MainPrintsEveryFolderAndCsFileThenQuit()
        {
            string root = NewTree();
            string oldDir = Directory.GetCurrentDirectory();
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            // Console.Out and the working folder are process-wide, so the finally block restores
            // both even when Main throws.
            try
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(root));
                Console.SetOut(output);
                // Main is reached through the assembly's entry point and given an empty argument
                // array.
                typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetOut(oldOut);
                Directory.SetCurrentDirectory(oldDir);
            }
            string text = output.ToString();
            foreach (string dir in new[] { "c:\\temp", Path.Combine("c:\\temp", "sub"), Path.Combine("c:\\temp", "sub", "deeper") })
                Assert.Contains("Directory: " + dir + "\n", text);
            foreach (string file in new[] { "a.cs", "b.cs", "c.cs" })
                Assert.Contains("found: " + file + "\n", text);
            Assert.DoesNotContain("notes.txt", text);
            // The last printed text, once trailing whitespace is trimmed, must be Directory: quit.
            Assert.EndsWith("Directory: quit", text.TrimEnd());
        }

        [Fact]
        public void SearchReportsFolderFirstAndOnlyBareMatchingNames()
        {
            string root = NewTree();
            var events = new List<string>();
            var nav = new Navigate { dirEventDelegate = d => events.Add("dir " + d), fileEventDelegate = f => events.Add("file " + f) };
            nav.Search(root, "*.cs");
            string sub = Path.Combine(root, "sub");
            // Each folder is reported before its own files and before its subfolder: root, a.cs,
            // sub, b.cs, deeper, c.cs. Files are reported by bare name, never as full paths.
            Assert.Equal(new[] { "dir " + root, "file a.cs", "dir " + sub, "file b.cs", "dir " + Path.Combine(sub, "deeper"), "file c.cs" }, events);
        }

        [Fact]
        public void SearchOfMissingFolderReportsItThenEnds()
        {
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var dirs = new List<string>();
            var files = new List<string>();
            // A folder that was never created is still reported once to dirEventDelegate, and
            // Search returns without reporting any file.
            new Navigate { dirEventDelegate = dirs.Add, fileEventDelegate = files.Add }.Search(missing, "*.cs");
            Assert.Equal(new[] { missing }, dirs);
            Assert.Empty(files);
        }

        [Fact]
        public void SearchWithoutFileDelegateReportsOnlyFolders()
        {
            string root = NewTree();
            var dirs = new List<string>();
            // fileEventDelegate is left null, and the walk must still descend and report all three
            // folders.
            new Navigate { dirEventDelegate = dirs.Add }.Search(root, "*.cs");
            Assert.Equal(new[] { root, Path.Combine(root, "sub"), Path.Combine(root, "sub", "deeper") }, dirs);
        }
    }
}
