/*
 * Holds the metadata of an update package and converts it to and from an UpdateInfo XML document.
 * CreateFromFile reads a file and hands its text to CreateFromXMLString, which streams the XML and
 * fills the properties from element names, attributes and text. ToString writes the same structure
 * back, so a parsed object can be written out and read again. IsNewer compares two instances by
 * their Version strings, treating a missing package or version as older than any present one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using LORRIVEX.Logging;
using System.Security;

namespace LORRIVEX.Framework.Updater
{
    public class PackageInformation
    {
        #region Instance variables

        #endregion

        #region Properties

        public string ProductType { get; set; }
        public string Product { get; set; }

        public string FileVersion { get; set; }
        public string FileSystemType { get; set; }
        public string FileSystemVersion { get; set; }

        /// <summary>
        /// Stays null until the parser meets a Change element that has an attribute. ToString
        /// checks for null, as it does for BugFixes and AppliesTo.
        /// </summary>
        public List<string> Changes { get; private set; }

        public List<string> BugFixes { get; private set; }

        public uint PackageSize { get; set; }

        public DateTime ReleaseDate { get; set; }

        /// <summary>
        /// Verzia balika
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Spodna hranica verzie, pre ktoru je verzia aplikovatelna
        /// </summary>
        public string MinimumVersion { get; set; }

        /// <summary>
        /// Horna hranica verzie balika, pre ktoru je tento balik aplikovatelny
        /// </summary>
        public string MaximumVersion { get; set; }

        /// <summary>
        /// Filled from Type elements read before any FileSystem element; a Type inside FileSystem
        /// sets FileSystemType instead.
        /// </summary>
        public List<string> AppliesTo { get; private set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public bool Obligatory { get; set; }

        #endregion

        #region Constructors


        #endregion

        #region Public methods

        /// <summary>
        /// Reads the whole file as text and delegates to CreateFromXMLString. Any failure,
        /// including a missing file or unparsable XML, is logged and rethrown, so a null result is
        /// never returned.
        /// </summary>
        public static PackageInformation CreateFromFile(string fileName)
        {
            PackageInformation result = null;

            try
            {
                using (TextReader reader = new StreamReader(fileName))
                {
                    result = PackageInformation.CreateFromXMLString(reader.ReadToEnd());
                }
            }
            catch (System.Exception ex)
            {
                ApplicationLogger.LogError("", ex);
                throw;
            }
            return result;
        }//CreateFromFile

        /// <summary>
        /// Creates a new PackageInformation object from the suplied XML string object.
        /// </summary>
        /// <param name="xmlContent">The suplied XML string object.</param>
        /// <returns>A new PackageInformation object.</returns>
        /// <exception cref="Exception">The passed XML string cannot be parsed to a valid PackageInformation object.</exception>
        public static PackageInformation CreateFromXMLString(string xmlContent)
        {
            PackageInformation result = null;
            byte[] bytes = null;
            // Holds the lower-cased name of the element whose text is being read, and is cleared
            // at each end tag so text after it is not misassigned.
            string currentNode = "";
            // Never cleared once set, so every Type or Version element after a FileSystem element
            // is read as file-system data. ToString writes FileSystem last, which keeps its output
            // consistent with this.
            bool isFileSystem = false;

            try
            {
                result = new PackageInformation();

                bytes = System.Text.Encoding.UTF8.GetBytes(xmlContent);
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    using (XmlReader reader = XmlReader.Create(ms))
                    {
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // Lower-casing makes the matching case-insensitive, so the
                                    // element written by ToString as "<VersionNumber>" matches
                                    // "versionnumber".
                                    currentNode = reader.LocalName.ToLower();

                                    switch (currentNode)
                                    {
                                        case "change":
                                            if (reader.AttributeCount > 0)
                                            {
                                                if (result.Changes == null) { result.Changes = new List<string>(); }
                                                // GetAttribute(0) takes the first attribute whatever
                                                // its name, so the value attribute ToString writes
                                                // is the one read.
                                                result.Changes.Add(reader.GetAttribute(0));
                                            }
                                            break;
                                        case "bugfix":
                                            if (reader.AttributeCount > 0)
                                            {
                                                if (result.BugFixes == null) { result.BugFixes = new List<string>(); }
                                                result.BugFixes.Add(reader.GetAttribute(0));
                                            }
                                            break;
                                        case "filesystem":
                                            isFileSystem = true;
                                            break;
                                        case "type":
                                            if (isFileSystem)
                                            {
                                                // Unlike the other branches, there is no
                                                // attribute-count check here, so the element is
                                                // expected to carry at least one attribute.
                                                result.FileSystemType = reader.GetAttribute(0);
                                            }
                                            else
                                            {
                                                if (reader.AttributeCount > 0)
                                                {
                                                    if (result.AppliesTo == null) { result.AppliesTo = new List<string>(); }
                                                    result.AppliesTo.Add(reader.GetAttribute(0));
                                                }
                                            }
                                            break;
                                        case "version":
                                            if (isFileSystem)
                                            {
                                                result.FileSystemVersion = reader.GetAttribute(0);
                                            }
                                            else
                                            {
                                                // Both bounds are read by name, and only when at
                                                // least two attributes are present. A Version
                                                // element with only min leaves both bounds unset.
                                                if (reader.AttributeCount > 1)
                                                {
                                                    result.MinimumVersion = reader.GetAttribute("min");
                                                    result.MaximumVersion = reader.GetAttribute("max");
                                                }
                                            }
                                            break;
                                        case "obligatory":
                                            if (reader.AttributeCount > 0)
                                            {
                                                // Any value other than exactly "1", including
                                                // "true", gives false.
                                                result.Obligatory = (reader.GetAttribute("value") == "1");
                                            }
                                            break;
                                    }
                                    break;

                                // Text nodes are matched against the element most recently opened,
                                // so only simple elements whose content is plain text are
                                // recognised.
                                case XmlNodeType.Text:
                                    switch (currentNode)
                                    {
                                        case "fileversion":
                                            result.FileVersion = reader.Value;
                                            break;
                                        case "versionnumber":
                                            result.Version = reader.Value;
                                            break;
                                        case "name":
                                            result.Name = reader.Value;
                                            break;
                                        case "description":
                                            result.Description = reader.Value;
                                            break;
                                        case "date":
                                            // Expects the dd.MM.yyyy layout that ToString writes:
                                            // characters 0–1 are the day, 3–4 the month and 6–9
                                            // the year. A shorter string or non-digit characters
                                            // throw, and the exception passes out unchanged.
                                            result.ReleaseDate = new DateTime(Convert.ToInt32(reader.Value.Substring(6, 4)), Convert.ToInt32(reader.Value.Substring(3, 2)), Convert.ToInt32(reader.Value.Substring(0, 2)));
                                            break;
                                        case "size":
                                            // uint.Parse throws on a negative, non-numeric or too
                                            // large value, and that exception also passes out
                                            // unchanged.
                                            result.PackageSize = uint.Parse(reader.Value);
                                            break;
                                    }
                                    break;

                                case XmlNodeType.EndElement:
                                    currentNode = "";
                                    break;
                            }//switch
                        }//while
                    }//using
                }//using
            }
            catch (System.Xml.XmlException xe)
            {
                // Only XML syntax errors are wrapped in a general Exception; the original is kept
                // as the inner exception.
                throw new Exception("The passed XML string can not be parsed for a PackageInformation object.", xe);
            }
            catch
            {
                throw;
            }
            finally
            {
                bytes = null;
            }

            return result;

        }//CreateFromXMLString

        /// <summary>
        /// Inidicates if the second package is newer than the first
        /// </summary>
        /// <param name="firstPackage">the mandatory first package for comparation</param>
        /// <param name="secondPackage">the mandatory second package for comparation</param>
        /// <returns></returns>
        public static bool IsNewer(PackageInformation firstPackage, PackageInformation secondPackage)
        {
            bool result = false;

            try
            {
                if (firstPackage == null && secondPackage == null)
                {
                    result = true;
                }
                else if (firstPackage == null && secondPackage != null)
                {
                    result = true;
                }
                else if (firstPackage != null && secondPackage == null)
                {
                    result = false;
                }
                else if (string.IsNullOrEmpty(firstPackage.Version) && string.IsNullOrEmpty(secondPackage.Version))
                {
                    result = true;
                }
                else if (string.IsNullOrEmpty(firstPackage.Version) && !string.IsNullOrEmpty(secondPackage.Version))
                {
                    result = true;
                }
                else if (!string.IsNullOrEmpty(firstPackage.Version) && string.IsNullOrEmpty(secondPackage.Version))
                {
                    result = false;
                }
                else
                {
                    // System.Version needs two to four numeric parts, so a value like "2" or "1.x"
                    // throws here. The catch below logs it and the method returns false.
                    Version firstVersion = new Version(firstPackage.Version);
                    Version secondVersion = new Version(secondPackage.Version);

                    if (secondVersion > firstVersion)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ApplicationLogger.LogError("", ex);
            }

            return result;

        }//IsNewer

        #endregion

        #region Inline help metods
        /// <summary>
        /// Escapes a minimal set of characters (&amp;, &lt;, &gt;, &apos;, &quot;) by replacing
        /// them with their escape codes. This instructs the XML parse to interpret
        /// the characters literally rather than as markup.
        /// </summary>
        /// <param name="stringToEscape">String to escape</param>
        /// <returns>String with escaped characters</returns>
        private string EscapeXMLString(string stringToEscape)
        {
            return SecurityElement.Escape(stringToEscape);

        }//EscapeXMLString

        /// <summary>
        /// Builds the UpdateInfo XML that CreateFromXMLString reads back, escaping every free-text
        /// value and attribute. If any step throws, the error is logged and an empty string is
        /// returned instead of partial XML.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Append(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
                sb.Append("<UpdateInfo>");

                sb.Append("<FileVersion>" + this.EscapeXMLString(this.FileVersion) + "</FileVersion>");

                sb.Append("<Info>");
                sb.Append("<VersionNumber>" + this.EscapeXMLString(this.Version) + "</VersionNumber>");
                sb.Append("<Name>" + this.EscapeXMLString(this.Name) + "</Name>");
                sb.Append("<Description>" + this.EscapeXMLString(this.Description) + "</Description>");
                // Uses the same dd.MM.yyyy layout that the parser slices by character position.
                sb.Append("<Date>" + this.EscapeXMLString(this.ReleaseDate.ToString("dd.MM.yyyy")) + "</Date>");
                sb.Append("<Size>" + this.EscapeXMLString(this.PackageSize.ToString()) + "</Size>");

                sb.Append("<Changes>");
                if (this.Changes != null)
                    foreach (string s in this.Changes)
                        sb.Append("<Change value=\"" + this.EscapeXMLString(s) + "\"></Change>");
                sb.Append("</Changes>");

                sb.Append("<BugFixes>");
                if (this.BugFixes != null)
                    foreach (string s in this.BugFixes)
                        sb.Append("<BugFix value=\"" + this.EscapeXMLString(s) + "\"></BugFix>");
                sb.Append("</BugFixes>");
                sb.Append("</Info>");

                sb.Append("<Conditions>");
                sb.Append("<Types>");
                if (this.AppliesTo != null)
                    foreach (string s in this.AppliesTo)
                        sb.Append("<Type value=\"" + this.EscapeXMLString(s) + "\"></Type>");
                sb.Append("</Types>");

                // Bounds are written only as a pair; if either one is empty, the default range
                // below is written instead.
                if (!string.IsNullOrEmpty(this.MinimumVersion) && !string.IsNullOrEmpty(this.MaximumVersion))
                {
                    sb.Append("<Version min=\"" + this.EscapeXMLString(this.MinimumVersion) + "\" max=\"" + this.EscapeXMLString(this.MaximumVersion) + "\"></Version>");
                }
                else
                {
                    sb.Append("<Version min=\"0.0.0.0\" max=\"9.9.9.9\"></Version>");
                }

                sb.Append("<Obligatory value=\"" + (this.Obligatory ? "1" : "0") + "\"></Obligatory>");
                // Written last in Conditions because the parser treats every Type and Version
                // element after FileSystem as file-system data.
                sb.Append("<FileSystem><Type value=\"" + this.EscapeXMLString(this.FileSystemType) + "\"></Type><Version value=\"" + this.EscapeXMLString(this.FileSystemVersion) + "\"></Version></FileSystem>");

                sb.Append("</Conditions>");
                sb.Append("</UpdateInfo>");
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogError("", ex);

                // Clearing the builder makes the return value an empty string rather than a partly
                // built document.
                if (sb.Length > 0)
                {
                    sb.Remove(0, sb.Length);
                }
            }

            return sb.ToString();

        }//ToString

        #endregion
    }
}
