using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class URLTexture : MonoBehaviour
{
    public List<string> urlList = new List<string>();
    private List<Texture> textureList = new List<Texture>();
    private float cycleImageTime = 1.0f;
    private int currentImage = 0;
    private float timer = 0.0f;

	private IEnumerator Start ()
    {
        string path = String.Empty;
        bool isEditor = Application.isEditor;
        if (isEditor)
        {
            path = "file://" + Application.dataPath + "/" + "imagelist.xml";
        }
        else
        {
            path = Application.dataPath + "/" + "imagelist.xml";
        }
        WWW xmlFile = new WWW(path);
        yield return xmlFile;

        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        string xmldata = xmlFile.text;
        Debug.Log(xmldata);
        doc.LoadXml(xmldata);

        // Only url elements directly under a top-level node are collected, e.g.
        // <list><url>a.png</url></list>; deeper nesting is passed over.
        foreach (XmlNode node in doc.ChildNodes)
        {
            Debug.Log("Node = " + node.Name);

            foreach (XmlNode childNode in node.ChildNodes)
            {
                Debug.Log("Node = " + childNode.Name);

                if (childNode.Name == "url")
                {
                    urlList.Add(childNode.InnerText);
                }
            }
        }
        xmlFile.Dispose();
        xmlFile = null;

        currentImage = 0;

        foreach (string url in urlList)
        {
            // Empty entries are skipped, so textureList can hold fewer items than urlList.
            if (url != String.Empty)
            {
                string imagepath = String.Empty;
                if (isEditor)
                {
                    imagepath = "file://" + Application.dataPath + url;
                }
                else
                {
                    imagepath = url;
                }
                WWW www = new WWW(imagepath);
                yield return www;

                // Update already runs during these downloads and cycles through the textures
                // loaded so far every second, so currentImage may be past 0 here.
                textureList.Add(www.texture);
                www.Dispose();
                renderer.material.mainTexture = textureList[currentImage];
            }
        }

        List<Texture> randomizedList = new List<Texture>();
        // Repeatedly takes a random remaining texture and removes it, building a shuffled copy
        // until the source is empty.
        while (textureList.Count != 0)
        {
            int index = UnityEngine.Random.Range(0, textureList.Count);
            randomizedList.Add(textureList[index]);
            textureList.RemoveAt(index);
        }
        textureList = randomizedList;

        // From here the slideshow slows from 1 to 3 seconds per image and restarts at the first
        // shuffled texture.
        cycleImageTime = 3.0f;
        timer = 0.0f;
        currentImage = 0;
        if (textureList.Count > 0)
        {
            renderer.material.mainTexture = textureList[currentImage];
        }
    }

    private void Update()
    {
        if (textureList.Count > 0)
        {
            timer += Time.deltaTime;
            if (timer > cycleImageTime)
            {
                timer = 0f;

                currentImage++;
                if (currentImage >= textureList.Count)
                {
                    currentImage = 0;
                }

                renderer.material.mainTexture = textureList[currentImage];
            }
        }
    }

}
