/*
 * Writes a one-element XML file under the persistent data path and reads it back into a fresh
 * XmlDocument. It then shows the path and the reloaded XML in two Text fields, which confirms on
 * the device that file saving works.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class FileSaveTest : MonoBehaviour {

    public Text m_FilePath;
    public Text m_FileContent;

    /// <summary>
    /// 保存数据
    /// </summary>
    public void FileTest() {
        string p = Application.persistentDataPath + "/1.xml";

        XmlDocument xmldoc = new XmlDocument();
        XmlElement ele = xmldoc.CreateElement("aaa"); 
        XmlAttribute att = xmldoc.CreateAttribute("att");
        att.Value = "9009";
        ele.Attributes.Append(att);
        xmldoc.AppendChild(ele);

        xmldoc.Save(p);


        xmldoc = new XmlDocument();
        xmldoc.Load(p);

        m_FilePath.text = p;
        m_FileContent.text = xmldoc.InnerXml;
    }



}
