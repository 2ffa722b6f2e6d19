/*
 * Tests the updater's package description and package base class. PackageInformation is parsed
 * from an XML string or file, written back by ToString and compared field by field after each
 * round trip; IsNewer compares version strings numerically and treats a missing package or version
 * as older. A minimal PackageBase subclass checks that Execute needs a prior Decompress, that the
 * progress event is raised and that Cancel sets the request flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using LORRIVEX.Framework.Updater;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Sample document with an escaped ampersand in Name, one entry in each list and an
        /// Obligatory value of 1, which the first test expects to read as true.
        /// </summary>
        private const string Xml = @"<?xml version=""1.0"" encoding=""utf-8"" ?><UpdateInfo><FileVersion>2</FileVersion>
<Info><VersionNumber>1.2.10</VersionNumber><Name>Tool &amp; Co</Name><Description>Fixes</Description><Date>05.03.2014</Date><Size>1024</Size>
<Changes><Change value=""faster""></Change></Changes><BugFixes><BugFix value=""crash""></BugFix></BugFixes></Info>
<Conditions><Types><Type value=""Pro""></Type></Types><Version min=""1.0.0.0"" max=""1.9.9.9""></Version><Obligatory value=""1""></Obligatory>
<FileSystem><Type value=""ext4""></Type><Version value=""3""></Version></FileSystem></Conditions></UpdateInfo>";

        /// <summary>
        /// Decompress here unpacks nothing: it reports one of one files under the destination path
        /// and marks every listed file as executable.
        /// </summary>
        private class Package : PackageBase
        {
            public Package(PackageInformation information) : base(information) { }

            /// <summary>
            /// Exposes the protected CancelRequested flag so a test can read it.
            /// </summary>
            public bool Cancelled => this.CancelRequested;

            public override bool Decompress(string destinationPath)
            {
                this.OnDecompressProgress(destinationPath, 1, 1);
                this.ExecutableFiles = new List<string>(this.Files);
                return true;
            }
        }

        private static void AssertSame(PackageInformation expected, PackageInformation actual)
        {
            // Packing the scalar fields into two arrays lets one assertion report every differing
            // field; the lists are compared element by element below.
            Assert.Equal(
                new object[] { expected.FileVersion, expected.Version, expected.Name, expected.Description, expected.ReleaseDate, expected.PackageSize, expected.MinimumVersion, expected.MaximumVersion, expected.Obligatory, expected.FileSystemType, expected.FileSystemVersion },
                new object[] { actual.FileVersion, actual.Version, actual.Name, actual.Description, actual.ReleaseDate, actual.PackageSize, actual.MinimumVersion, actual.MaximumVersion, actual.Obligatory, actual.FileSystemType, actual.FileSystemVersion });
            Assert.Equal(expected.Changes, actual.Changes);
            Assert.Equal(expected.BugFixes, actual.BugFixes);
            Assert.Equal(expected.AppliesTo, actual.AppliesTo);
        }

        [Fact]
        public void PackageInformationIsWrittenAndReadBack()
        {
            PackageInformation information = PackageInformation.CreateFromXMLString(Xml);
            // The Date element is read day first.
            Assert.Equal(new DateTime(2014, 3, 5), information.ReleaseDate);
            Assert.Equal("Tool & Co", information.Name);
            Assert.Equal(new[] { "Pro" }, information.AppliesTo);
            Assert.True(information.Obligatory);

            // ToString must produce XML that CreateFromXMLString reads back to equal fields.
            AssertSame(information, PackageInformation.CreateFromXMLString(information.ToString()));

            string file = Path.GetTempFileName();
            File.WriteAllText(file, information.ToString());
            AssertSame(information, PackageInformation.CreateFromFile(file));
            File.Delete(file);
        }

        [Fact]
        public void MalformedXmlIsReportedAroundTheXmlException()
        {
            // Assert.Throws matches the exact type, so the parser must wrap the XmlException in a
            // plain Exception rather than a subclass.
            Exception error = Assert.Throws<Exception>(() => PackageInformation.CreateFromXMLString("<UpdateInfo>"));
            Assert.IsType<XmlException>(error.InnerException);
        }

        [Fact]
        public void NewerComparesVersionsNumerically()
        {
            var older = new PackageInformation { Version = "1.2.9" };
            var newer = new PackageInformation { Version = "1.2.10" };

            // Numeric comparison makes 1.2.10 newer than 1.2.9, where a string comparison would
            // not.
            Assert.True(PackageInformation.IsNewer(older, newer));
            Assert.False(PackageInformation.IsNewer(newer, older));
            Assert.False(PackageInformation.IsNewer(newer, newer));
            Assert.True(PackageInformation.IsNewer(null, newer));
            Assert.False(PackageInformation.IsNewer(newer, null));
            // A missing package or missing version counts as older than any real one, while an
            // unparsable version is never newer.
            Assert.True(PackageInformation.IsNewer(new PackageInformation(), newer));
            Assert.False(PackageInformation.IsNewer(newer, new PackageInformation()));
            Assert.False(PackageInformation.IsNewer(older, new PackageInformation { Version = "x" }));
        }

        [Fact]
        public void PackageExecutesTheFirstExecutableOnceDecompressed()
        {
            string marker = Path.GetTempFileName();
            // Only the name is kept, so the marker's later existence proves the script ran.
            File.Delete(marker);
            string script = Path.GetTempFileName();
            File.WriteAllText(script, "#!/bin/sh\ntouch '" + marker + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            var package = new Package(new PackageInformation());
            package.Files.Add(script);
            DecompressProgressEventArgs progress = null;
            package.DecompressProgress += (s, e) => progress = e;

            // Execute is expected to throw before Decompress has set ExecutableFiles.
            Assert.Throws<Exception>(() => package.Execute());
            package.Decompress("target");
            package.Execute();

            // The override passes the destination path as the file name of the progress event.
            Assert.Equal("target", progress.FileName);
            Assert.Equal(new uint[] { 1, 1 }, new[] { progress.TotalFiles, progress.DecompressedFiles });
            // The started process runs on its own, so the test polls for up to 100 × 50 ms, about
            // five seconds.
            for (int i = 0; i < 100 && !File.Exists(marker); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(marker));
            File.Delete(marker);
            File.Delete(script);
        }

        [Fact]
        public void PackageNeedsInformationAndCanBeCancelled()
        {
            Assert.Throws<ArgumentNullException>(() => new Package(null));

            var package = new Package(new PackageInformation());
            package.Cancel();
            Assert.True(package.Cancelled);
        }

        [Fact]
        public void UpdateResultNeverHandsOutANullPackageList()
        {
            // A null package list is replaced by an empty one.
            Assert.Empty(new CheckForUpdatesResult(true, false, null).AvailablePackages);
        }
    }
}
