/*
 * Compares a client and a server version XML document and lists the server entries that the client
 * lacks or holds at a different version, and can overwrite the local version file with the server
 * XML. Each root carries a "value" attribute. Each root child names an item in its own "value"
 * attribute, and that child's first four children carry version, download URL, file size and
 * update time in theirs. GetUpdateItem walks the server children and asks GetChildNodesItem how
 * each one stands on the client, which it reports both through its return value and through a ref
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Ixmerix.SEO.FormViewUpdate
{
    public class AnalyseUpdates
    {
        /// <summary>
        /// 获取可以更新的数据
        /// </summary>
        public List<UpdateItemManage> GetUpdateItem(string clientVersion, string serverVersion)
        {
            List<UpdateItemManage> lst = new List<UpdateItemManage>();
            XmlDocument xmlDocClient = new XmlDocument();
            xmlDocClient.LoadXml(clientVersion);
            XmlDocument xmlDocServer = new XmlDocument();
            xmlDocServer.LoadXml(serverVersion);

            XmlElement rootserver = xmlDocServer.DocumentElement;
            XmlElement rootclient = xmlDocClient.DocumentElement;

            // When the two root "value" attributes are equal, the children are never inspected and
            // an empty list is returned, even if single items differ.
            if (rootserver.Attributes["value"].Value.Equals(rootclient.Attributes["value"].Value))
            {
                return lst;
            }

            XmlNodeList cNodeListServer = rootserver.ChildNodes;
            XmlNodeList cNodeListClient = rootclient.ChildNodes;
            bool isnewitem = true;

            foreach (XmlNode childNode in cNodeListServer)
            {
                // Child positions are fixed (0 version, 1 URL, 2 size, 3 time); a missing child or
                // "value" attribute throws here rather than skipping the item.
                string serverversion = childNode.FirstChild.Attributes["value"].Value;
                string serverassemblyname = childNode.Attributes["value"].Value;

                UpdateItemManage ui = new UpdateItemManage();
                ui.dataname = serverassemblyname;
                ui.version = serverversion;
                ui.downloadurl = childNode.ChildNodes[1].Attributes["value"].Value;
                ui.filesize = childNode.ChildNodes[2].Attributes["value"].Value;
                ui.updatetimes = childNode.ChildNodes[3].Attributes["value"].Value;

                // The ref flag is reset inside the call for every server item, so it reflects only
                // this item. Example: server A v2 against client A v1 gives true/false and A is
                // added with isNewAdd false; an item absent on the client gives false/true and is
                // added as new.
                bool isupdated = GetChildNodesItem(cNodeListClient, serverversion, serverassemblyname, ref isnewitem);
                ui.isNewAdd = isnewitem;
                if (isupdated || isnewitem)
                {
                    lst.Add(ui);
                }
            }

            return lst;
        }

        /// <summary>
        /// Stops at the first client child with the same name: returns true if its version differs,
        /// false if equal, and false with isnewitem left true when no name matches, so later
        /// duplicate names are ignored.
        /// </summary>
        private bool GetChildNodesItem(XmlNodeList cNodeList, string sversionId, string sassemblyName, ref bool isnewitem)
        {
            isnewitem = true;
            foreach (XmlNode childNode in cNodeList)
            {
                if (!childNode.Attributes["value"].Value.Equals(sassemblyName))
                    continue;
                isnewitem = false;
                if(childNode.FirstChild.Attributes["value"].Value.Equals(sversionId))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 更新客户端程序版本管理文件
        /// </summary>
        public void UpdateVersionController()
        {
            // Overwrites the version file in the startup folder with whatever
            // VersionContent.serverVersionXml holds at call time, so the next comparison sees the
            // client as current.
            System.IO.StreamWriter msw = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\VersionController.xml", false, Encoding.UTF8);
            msw.Write(VersionContent.serverVersionXml);
            msw.Close();

        }
    }
}
