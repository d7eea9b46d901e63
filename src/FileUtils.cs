/*
 * Loads level records from dog.xml in StreamingAssets when the component starts and keeps them in
 * a dictionary keyed by level id, which GetDic returns as the same instance. Read expects a root
 * element All whose children each hold id, type, animation and commonID elements, and int.Parse
 * throws on any non-numeric text. StringToIntArr turns a delimited string into integers.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class FileUtils : MonoBehaviour {
    private Dictionary<int, LevelData> mDic = new Dictionary<int, LevelData>();
	// Use this for initialization
	void Start () {
        Read();
    }
	// Update is called once per frame
	void Update () {
	
	}
    private void Read()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Application.streamingAssetsPath+"/dog.xml");
        // SelectSingleNode returns null when there is no All root, so a file without it throws
        // here; the foreach cast also throws on any child that is not an element.
        XmlNodeList nodeList = doc.SelectSingleNode("All").ChildNodes;
        foreach (XmlElement item in nodeList)
        {
            int id = int.Parse(item.SelectSingleNode("id").InnerText);
            int type = int.Parse(item.SelectSingleNode("type").InnerText);
            int[] animation = StringToIntArr(item.SelectSingleNode("animation").InnerText, ',');
            List<int> animationList = new List<int>(animation);
            int commonID = int.Parse(item.SelectSingleNode("commonID").InnerText);
            LevelData data = new LevelData();
            data.id = id;
            data.type = type;
            data.commonID = commonID;
            // A repeated id is logged and skipped, so the first record for an id is the one kept.
            if (mDic.ContainsKey(id))
            {
                Debug.Log("已含有关卡" + id);
                continue;
            }
            else
            {
                mDic.Add(id, data);
            }
        }
    }
    public Dictionary<int, LevelData> GetDic()
    {
        return this.mDic;
    }
    /// <summary>
    /// Every piece must parse: "1,2,3" gives {1,2,3}, while an empty string or a trailing comma
    /// leaves an empty piece that makes int.Parse throw.
    /// </summary>
    public static int[] StringToIntArr(string txt,char mark)
    {
        string[] stringArr = txt.Split(mark);
        int[] intArr = new int[stringArr.Length];
        for (int i = 0; i < stringArr.Length; i++)
        {
            intArr[i] = int.Parse(stringArr[i]);
        }
        return intArr;
    }
}
