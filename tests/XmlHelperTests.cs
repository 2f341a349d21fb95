/*
 * Tests XmlHelper's path-based read, insert, update and delete calls against small XML documents,
 * each written to its own uniquely named file. Every call takes the file path first and works on
 * the file directly. Results are checked by reloading the file and comparing its unformatted text.
 * The third argument names an attribute, and an empty name means the element's text.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Ixmerix.SEO.Common;
using Xunit;

namespace Tests
{
    public class XmlHelperTests
    {
        /// <summary>
        /// A new GUID-based name on each call keeps tests from sharing or overwriting each other's
        /// files.
        /// </summary>
        static string Write(string xml)
        {
            string path = Path.Combine(Service.Folder, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Formatting is disabled so the expected strings can be compared exactly, without
        /// indentation.
        /// </summary>
        static string Xml(string path)
        {
            return XElement.Load(path).ToString(SaveOptions.DisableFormatting);
        }

        [Fact]
        public void ReadTakesTheFirstNodeAndEmptyOnAnyFailure()
        {
            string path = Write("<r><a k=\"1\">x</a><a k=\"2\">y</a></r>");

            // With several matches only the first node is used, so an empty attribute name yields
            // x rather than y.
            Assert.Equal("x", XmlHelper.Read(path, "/r/a", ""));
            Assert.Equal("1", XmlHelper.Read(path, "/r/a", "k"));
            Assert.Equal("2", XmlHelper.Read(path, "/r/a[2]", "k"));
            // A missing attribute, a missing node and a missing file all give an empty string
            // rather than an exception.
            Assert.Equal("", XmlHelper.Read(path, "/r/a", "missing"));
            Assert.Equal("", XmlHelper.Read(path, "/r/b", ""));
            Assert.Equal("", XmlHelper.Read(path + ".missing", "/r/a", ""));
        }

        [Fact]
        public void InsertAddsChildrenOrSetsAnAttributeOfTheNodeUnderTheRoot()
        {
            string path = Write("<r><a id=\"7\" /></r>");

            // The second argument names the node under the root. With an empty element name the
            // key and value pair is set as an attribute on that node, here k on a.
            XmlHelper.Insert(path, "a", "", "k", "v");
            // An empty key followed by a value makes that value the new child's text.
            XmlHelper.Insert(path, "a", "b", "", "text");
            XmlHelper.Insert(path, "a", "c", "k", "1", "k2", "2");
            XmlHelper.Insert(path, "a", "d", "k", "1", "k2", "2", "k3", "3", "k4", "4");
            // An empty key in a later pair makes the call add nothing, which is why no e element
            // appears in the result.
            XmlHelper.Insert(path, "a", "e", "k", "1", "", "2", "k3", "3", "k4", "4");

            Assert.Equal("<r><a id=\"7\" k=\"v\"><b>text</b><c k=\"1\" k2=\"2\" /><d k=\"1\" k2=\"2\" k3=\"3\" k4=\"4\" /></a></r>", Xml(path));
            // A dot targets the root itself. The new element gets an id one past the existing 7
            // and the call returns it; the next insert then turns 8 into 9.
            Assert.Equal("8", XmlHelper.Insert(path, ".", "f", "k", "1", "k2", "2", "k3", "3", "k4", "4", "k5", "5", "k6", "6", "k7", "7"));
            Assert.Equal("<f id=\"8\" k=\"1\" k2=\"2\" k3=\"3\" k4=\"4\" k5=\"5\" k6=\"6\" k7=\"7\" />", XElement.Load(path).Element("f").ToString());
            Assert.Equal("9", XmlHelper.Insert(path, ".", "g", "", "text", "k2", "2", "k3", "3", "k4", "4", "k5", "5", "k6", "6", "k7", "7"));
            Assert.Equal("<g id=\"9\" k2=\"2\" k3=\"3\" k4=\"4\" k5=\"5\" k6=\"6\" k7=\"7\">text</g>", XElement.Load(path).Element("g").ToString());
            // When the existing child carries no id, none can be derived and the call returns an
            // empty string.
            Assert.Equal("", XmlHelper.Insert(Write("<r><a /></r>"), ".", "f", "k", "1", "k2", "2", "k3", "3", "k4", "4", "k5", "5", "k6", "6", "k7", "7"));
        }

        [Fact]
        public void UpdateAndDeleteChangeTheFirstNodeAndDeleteAllItsParent()
        {
            string path = Write("<r><a k=\"1\">x</a><a k=\"2\">y</a><b /></r>");

            // Updates, like reads, change only the first match unless the path indexes another
            // node, and a missing node is ignored.
            XmlHelper.Update(path, "/r/a", "k", "9");
            XmlHelper.Update(path, "/r/a[2]", "", "z");
            XmlHelper.Update(path, "/r/missing", "k", "0");
            Assert.Equal("<r><a k=\"9\">x</a><a k=\"2\">z</a><b /></r>", Xml(path));

            // Given an attribute name, Delete removes that attribute; given an empty name, it
            // removes the first matching node itself.
            XmlHelper.Delete(path, "/r/a", "k");
            Assert.Equal("<r><a>x</a><a k=\"2\">z</a><b /></r>", Xml(path));
            XmlHelper.Delete(path, "/r/a", "");
            Assert.Equal("<r><a k=\"2\">z</a><b /></r>", Xml(path));

            // DeleteAll removes every child of the matched node's parent, so the remaining a goes
            // along with b and the root is left empty.
            XmlHelper.DeleteAll(path, "/r/b", "");
            Assert.Equal("<r></r>", Xml(path));
        }
    }
}
