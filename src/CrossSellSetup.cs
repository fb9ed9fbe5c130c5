/*
 * Downloads an XML advert description when it starts and shows the icon the XML names. Clicking
 * opens the advert's store link. If the XML download fails, the default icon and default link are
 * used instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class CrossSellSetup : MonoBehaviour
{
    public Texture2D defaultIcon;
    public string defaultStoreLinkHD;
    public string defaultStoreLinkSD;
    public string xmlLinkHD;
    public string xmlLinkSD;
    string defaultStoreLink;

    XmlDocument xmlDoc;
    IEnumerator Start()
    {
        WWW www = new WWW(xmlLinkHD);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            xmlDoc = new XmlDocument();
            // A null resolver keeps the parser from fetching external resources that the XML
            // refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);

            // Attributes are read by position: on the first Ad element, the first attribute is
            // taken as the icon link and the second as the store link.
            string iconLink = xmlDoc.GetElementsByTagName ("Ad") [0].Attributes [0].Value;
            defaultStoreLinkHD = xmlDoc.GetElementsByTagName ("Ad") [0].Attributes [1].Value;

            WWW iconWWW = new WWW (iconLink);
            yield return iconWWW;
            gameObject.GetComponent<UITexture>().mainTexture = string.IsNullOrEmpty(iconWWW.error) ? iconWWW.texture : defaultIcon;


        }
        else
        {
            Debug.Log("Unable to get cross sell info from server... using defaults");
            gameObject.GetComponent<UITexture>().mainTexture = defaultIcon;
        }
        defaultStoreLink = defaultStoreLinkHD;


        UIPanel.Find(transform).Refresh();
    }

    void OnClick()
    {
        Application.OpenURL(defaultStoreLink);
    }
}
