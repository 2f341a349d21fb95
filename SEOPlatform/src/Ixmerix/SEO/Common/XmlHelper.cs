/*
 * Static helpers that read or edit one XML file on disk per call, finding the target node by
 * XPath. Each method loads the whole file into a new XmlDocument and picks one node with
 * SelectSingleNode. The editing methods then write the full document back to the same path, so no
 * state is kept between calls and each change is saved at once. Every method catches all
 * exceptions: Read and the id-returning Insert then return an empty string, and the void methods
 * just return. Insert resolves its node path from the root element, while Read, Update, Delete and
 * DeleteAll resolve theirs from the document.
 */
using System;
using System.Xml;


namespace Ixmerix.SEO.Common
{
    /// <summary>
    /// XML操作公共类
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// All members are static, so an instance holds nothing.
        /// </summary>
        public XmlHelper()
        { }

        #region 读取Xml

        /// <summary>
        /// 读取节点数据 
        /// <para>path：文件路径</para>
        /// <para>node：文档节点路径</para>
        /// <para>attribute：为"" 时读文档值，否则读节点属性值</para>
        /// </summary>
        public static string Read(string path, string node, string attribute)
        {
            // Also returned on any failure, so callers cannot tell a missing node or attribute
            // from an empty value.
            string value = "";
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched during Load; every method here sets it the same way.
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlNode objNode = objXmlDoc.SelectSingleNode(node);
                // For <site url="a">text</site> and node "/site", attribute "" gives "text" and
                // "url" gives "a"; a missing node or attribute throws, and the caught result stays
                // "".
                value = attribute.Equals("") ? objNode.InnerText : objNode.Attributes[attribute].Value;
            }
            catch { }
            return value;
        }
        #endregion

        #region 插入Xml

        /// <summary>
        /// 新增节点数据 
        /// <para>path：文件路径</para>
        /// <para>node：文档结点路径</para>
        /// <para>element：为"" 时修改结点属性，否则添加子结点</para>
        /// <para>attribute：为"" 时结点值，否则结点属性</para>
        /// <para>value：结点值变化或属性值的值</para>
        /// <para>其它的是插入子节点的属性值</para>
        /// </summary>
        public static void Insert(string path, string node, string element, string attribute, string value, string att2, string val2, string att3, string val3, string att4, string val4)
        {
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlElement objEle = objXmlDoc.DocumentElement;
                // Evaluated against the root element, so a relative path such as "item" finds a
                // child of the root, while an absolute path still works.
                XmlNode objNode = objEle.SelectSingleNode(node);
                // With element "" the matched node itself is edited, and only when attribute is
                // not ""; if both are "" nothing changes but the file is still saved.
                if (element.Equals(""))
                {
                    if (!attribute.Equals(""))
                    {
                        // The cast throws if the match is not an element, and that failure is
                        // caught without saving.
                        XmlElement objSubEle = (XmlElement)objNode;
                        objSubEle.SetAttribute(attribute, value);
                    }
                }
                else
                {
                    XmlElement objSubEle = objXmlDoc.CreateElement(element);
                    // The new child takes value as its text when attribute is "", otherwise as
                    // that attribute; the extra pairs follow in order, and a repeated name keeps
                    // its last value.
                    if (attribute.Equals("")) objSubEle.InnerText = value;
                    else objSubEle.SetAttribute(attribute, value);
                    objSubEle.SetAttribute(att2, val2);
                    objSubEle.SetAttribute(att3, val3);
                    objSubEle.SetAttribute(att4, val4);
                    // Added after the node's existing children.
                    objNode.AppendChild(objSubEle);
                }
                objXmlDoc.Save(path);
            }
            catch { }
        }
        /// <summary>
        /// Same flow as the longer overload, with one extra attribute pair on a new child.
        /// </summary>
        public static void Insert(string path, string node, string element, string attribute, string value, string att2, string val2)
        {
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlElement objEle = objXmlDoc.DocumentElement;
                XmlNode objNode = objEle.SelectSingleNode(node);
                if (element.Equals(""))
                {
                    if (!attribute.Equals(""))
                    {
                        XmlElement objSubEle = (XmlElement)objNode;
                        objSubEle.SetAttribute(attribute, value);
                    }
                }
                else
                {
                    XmlElement objSubEle = objXmlDoc.CreateElement(element);
                    if (attribute.Equals("")) objSubEle.InnerText = value;
                    else objSubEle.SetAttribute(attribute, value);
                    objSubEle.SetAttribute(att2, val2);
                    objNode.AppendChild(objSubEle);
                }
                objXmlDoc.Save(path);
            }
            catch { }
        }
        /// <summary>
        /// Same flow with no extra attribute pairs on a new child.
        /// </summary>
        public static void Insert(string path, string node, string element, string attribute, string value)
        {
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlElement objEle = objXmlDoc.DocumentElement;
                XmlNode objNode = objEle.SelectSingleNode(node);
                if (element.Equals(""))
                {
                    if (!attribute.Equals(""))
                    {
                        XmlElement objSubEle = (XmlElement)objNode;
                        objSubEle.SetAttribute(attribute, value);
                    }
                }
                else
                {
                    XmlElement objSubEle = objXmlDoc.CreateElement(element);
                    if (attribute.Equals("")) objSubEle.InnerText = value;
                    else objSubEle.SetAttribute(attribute, value);
                    objNode.AppendChild(objSubEle);
                }
                objXmlDoc.Save(path);
            }
            catch { }
        }

        /// <summary>
        /// Adds a numbered child with six extra attribute pairs and returns its id as a string.
        /// </summary>
        public static string Insert(string path, string node, string element, string attribute, string value, string att2, string val2, string att3, string val3, string att4, string val4, string att5, string val5, string att6, string val6, string att7, string val7)
        {
            try
            {
                // Stays "0" when element is "" or when the root has no children.
                string id = "0";
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlElement objEle = objXmlDoc.DocumentElement;
                XmlNode objNode = objEle.SelectSingleNode(node);
                if (element.Equals(""))
                {
                    if (!attribute.Equals(""))
                    {
                        XmlElement objSubEle = (XmlElement)objNode;
                        objSubEle.SetAttribute(attribute, value);
                    }
                }
                else
                {
                    // The id follows the root's last child, not the matched node's children: if it
                    // has id="41" the new child gets "42". A missing or non-numeric id, or a last
                    // child with no attributes, throws and "" is returned without saving.
                    XmlNode nd = objXmlDoc.DocumentElement.LastChild;
                    if (nd != null)
                    {
                        id = Convert.ToString(Convert.ToUInt32(nd.Attributes["id"].InnerText) + 1);
                    }
                    XmlElement objSubEle = objXmlDoc.CreateElement(element);
                    // Set first, so an extra pair named "id" would replace it.
                    objSubEle.SetAttribute("id", id);
                    if (attribute.Equals("")) objSubEle.InnerText = value;
                    else objSubEle.SetAttribute(attribute, value);
                    objSubEle.SetAttribute(att2, val2);
                    objSubEle.SetAttribute(att3, val3);
                    objSubEle.SetAttribute(att4, val4);
                    objSubEle.SetAttribute(att5, val5);
                    objSubEle.SetAttribute(att6, val6);
                    objSubEle.SetAttribute(att7, val7);
                    objNode.AppendChild(objSubEle);
                }
                objXmlDoc.Save(path);
                return id;
            }
            catch
            {
                // An empty string marks any failure, distinct from "0" and real ids.
                return "";
            }
        }
        #endregion

        #region 修改Xml

        /// <summary>
        /// 修改节点数据 
        /// <para>path：文件路径</para>
        /// <para>node :欲更新的节点</para>
        /// <para>attribute：""时修改值，否则修改属性，不支持多属性修改</para>
        /// <para>value：节点属性新的值</para>
        /// </summary>
        public static void Update(string path, string node, string attribute, string value)
        {
            // Only the first match of node is changed.
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlNode objNode = objXmlDoc.SelectSingleNode(node);
                XmlElement objSubEle = (XmlElement)objNode;
                // Setting InnerText replaces all the node's content, child elements included, with
                // plain text.
                if (attribute.Equals("")) objSubEle.InnerText = value;
                else objSubEle.SetAttribute(attribute, value);
                objXmlDoc.Save(path);
            }
            catch { }
        }
        #endregion

        #region 删除Xml

        /// <summary>
        /// 删除XML节点元素    
        /// <para>path：文件路径</para>
        /// <para>node：结点路径</para>
        /// <para>attribute：为"" 时删除结点，否则删除结点属性</para>
        /// </summary>
        public static void Delete(string path, string node, string attribute)
        {
            // Only the first match of node is affected; a missing node throws and the file is left
            // as it was.
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlNode objNode = objXmlDoc.SelectSingleNode(node);
                XmlElement objElement = (XmlElement)objNode;
                // Removes the node with its whole subtree.
                if (attribute.Equals("")) objNode.ParentNode.RemoveChild(objNode);
                else objElement.RemoveAttribute(attribute);
                objXmlDoc.Save(path);
            }
            catch { }
        }

        /// <summary>
        /// Unlike Delete, attribute "" clears the whole parent of the matched node, not just the
        /// node.
        /// </summary>
        public static void DeleteAll(string path, string node, string attribute)
        {
            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(path);
                XmlNode objNode = objXmlDoc.SelectSingleNode(node);
                XmlElement objElement = (XmlElement)objNode;
                // RemoveAll on the parent drops every child and every attribute, so all siblings
                // go too and only the parent element stays; with "/root/item" the root is emptied.
                if (attribute.Equals("")) objNode.ParentNode.RemoveAll();
                else objElement.RemoveAttribute(attribute);
                objXmlDoc.Save(path);
            }
            catch { }
        }
        #endregion
    }
}
