/*
 * Loads a CSV file from the platform's streaming assets location through WWW and parses it into a
 * table keyed by first column. LoadCSV_toDictionary waits on the LoadWWW coroutine, which hands
 * back the text (empty on error); readcsv then splits lines and fields, and getDictionary indexes
 * the rows. Field parsing works on each line's encoded bytes: quotes toggle a quoted state that
 * keeps commas, backslash escapes are translated, and makefield strips surrounding and doubled
 * quotes. On Start it loads "stage" with no callback, so only the raw text gets logged.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class LoadCSVData : MonoBehaviour
{
    public delegate void toDictionaryCallBack(Dictionary<string, List<string>> csvdata);
    void Start()
    {
        this.StartCoroutine(LoadCSV_toDictionary("stage"));
    }
    /// <summary>
    /// Loads a CSV by name and parses it into rows keyed by first column; the result is passed to
    /// LoadCBK when one is given.
    /// </summary>
    public IEnumerator LoadCSV_toDictionary(string Filename, toDictionaryCallBack LoadCBK = null)
    {
        string CSVText = null;
        // The nested coroutine sets CSVText through the callback before this yield returns, so the
        // text is ready below.
        yield return this.StartCoroutine(LoadWWW(GetFilepath(Filename), (www) =>
        {
            CSVText = www;
        }));
        // 到此已經可以取得 CSVText
        Debug.Log(CSVText);

        // 将字串分析成字典表，內建了移除引號和还原帮浦字符
        var CSVData = getDictionary(readcsv(CSVText));
        if (LoadCBK != null)
        {
            LoadCBK(CSVData);
        }
    }
    string GetFilepath(string Filename)
    {
        //移动端路径需要特殊处理
        switch (Application.platform)
        {
            // Android reads from inside the APK through a jar:file URL; iOS keeps streaming assets
            // under Raw; other platforms use a file URL to the StreamingAssets folder.
            case RuntimePlatform.Android:
                return "jar:file://" + Application.dataPath + "!/assets/" + Filename + ".csv";
            case RuntimePlatform.IPhonePlayer:
                return Application.dataPath + "/Raw/" + Filename + ".csv";
            default:   //默认不做特殊处理
                return "file://" + Application.dataPath + "/StreamingAssets/" + Filename + ".csv";
        }
    }

    IEnumerator LoadWWW(string filepath, Action<string> loadCBK)
    {
        WWW www = new WWW(filepath);
        yield return www;
        string CSVText;
        if (!string.IsNullOrEmpty(www.error))
        {
            // On failure the error is reported and an empty text is handed on, so the table is empty.
            Debug.LogError(www.error);
            CSVText = string.Empty;
        }
        else
        {
            CSVText = www.text;
        }
        loadCBK(CSVText);
    }

    public static List<List<string>> readcsv(string strin)
    {
        return readcsv(strin, Encoding.UTF8);
    }

    /// <summary>
    /// 讀取CSV，如果檔案第一行包含UTF8 BOM標記則重新以該編碼解析
    /// 例如：Excel會在csv檔案頭加上一个 EF BB BF的標記。
    /// .net 裏encoding對象名為UTF8，但會自動looking for preamble。
    /// </summary>
    /// <returns>
    /// The csv.
    /// </returns>
    /// <param name='strin'>
    /// Strin.
    /// </param>
    public static List<List<string>> readcsv(string strin, Encoding encoding)
    {
        List<List<string>> outlist = new List<List<string>>();
        // Carriage returns are dropped so CRLF and LF files split the same way; an empty input
        // yields one empty line, which is skipped, giving an empty list.
        strin = strin.Replace("\r", string.Empty);
        string[] strlines = strin.Split('\n');

        if (strlines.Length > 0)
        {
            // Only the first line can carry the mark, so only it is checked.
            byte[] bytes = encoding.GetBytes(strlines[0]);
            if (bytes.Length >= 3 && bytes[0] == 0xef && bytes[1] == 0xbb && bytes[2] == 0xbf)
            {
                strlines[0] = encoding.GetString(bytes, 3, bytes.Length - 3);
            }

        }




        for (int i = 0; i < strlines.Length; i++)
        {
            // Blank lines and lines starting with # are treated as comments and dropped.
            if (string.IsNullOrEmpty(strlines[i]) || strlines[i].StartsWith("#"))
                continue;

            List<string> nowoutlist = split(strlines[i], encoding);
            outlist.Add(nowoutlist);
        }

        return outlist;
    }






    static List<string> split(string line, Encoding encoding)
    {
        // Scanning bytes works for UTF-8 because every byte of a multi-byte character is 0x80 or
        // above and never equals a comma, quote or backslash.
        byte[] bytes = encoding.GetBytes(line);
        List<string> outstrs = new List<string>();
        // Index of the last byte; a backslash there has no following byte to look at.
        int length = bytes.Length - 1;
        List<byte> nowreadstr = new List<byte>();
        bool issinglevalue = false; //此變數用來判斷是不是在單値中 如""內值
                                    //這回圈不全是分割用
        for (int i = 0; i < bytes.Length; i++)
        {
            switch ((char)bytes[i])
            {
                // A comma ends the field only outside quotes.
                case ',':  //分割
                           //在雙冒號裏(資料中包含,)
                    if (issinglevalue)
                        nowreadstr.Add(bytes[i]);
                    else
                    {
                        //不是在字串中
                        outstrs.Add(makefield(ref nowreadstr, encoding));
                        nowreadstr.Clear();
                    }
                    break;

                case '"':
                    issinglevalue = !issinglevalue; //因找到匹配的("")所以改變了是不是單値的狀態
                    // Quotes stay in the bytes for makefield to strip later.
                    nowreadstr.Add(34);//這行是把符號原樣回復到新的字串中
                    break;

                case '\\':
                    //往後看一位
                    if (i < length)
                    {
                        // \n and \t become control characters and \r is dropped; any other
                        // backslash is kept and the byte after it is handled on the next pass.
                        switch ((char)bytes[i + 1])
                        {
                            case 'n':
                                nowreadstr.Add((byte)'\n');
                                i++;
                                break;
                            case 't':
                                nowreadstr.Add((byte)'\t');
                                i++;
                                break;
                            case 'r':
                                i++;
                                break;
                            default:
                                nowreadstr.Add((byte)'\\');
                                break;
                        }
                    }
                    else
                    {
                        nowreadstr.Add((byte)'\\');
                    }

                    break;

                default:
                    nowreadstr.Add(bytes[i]);
                    break;
            }
        }

        //最後一個分割
        outstrs.Add(makefield(ref nowreadstr, encoding));
        nowreadstr.Clear();

        // The last field is always added, so "a,b," gives three fields, the last one empty.
        return outstrs;
    }

    /// <summary>
    /// 処理一個詞彙轉化成字串 移除"
    /// </summary>
    /// <param name="bl"></param>
    /// <returns></returns>
    static string makefield(ref List<byte> bl, Encoding encoding)
    {
        //移除最前、最後雙冒號
        if (bl.Count > 1)
            if (bl[0] == (byte)'\"' && bl[bl.Count - 1] == (byte)'\"')
            {
                // Only a pair at both ends is removed here; a field with a quote at one edge only
                // keeps it until the loop below.
                bl.RemoveAt(0);
                bl.RemoveAt(bl.Count - 1);
            }

        //移除重複雙冒號
        int i = 0;
        // A doubled quote becomes one and any lone quote is dropped; traced through both steps,
        // the raw field "a,""b""" becomes a,"b".
        while (i < bl.Count)
        {
            if (bl[i] == (byte)'\"')
            {
                if (i < bl.Count - 1 && bl[i + 1] == (byte)'\"')
                {
                    bl.RemoveAt(i + 1);
                    i++;
                }
                else
                {
                    //多餘雙冒號（前面雙冒號已被remove）
                    bl.RemoveAt(i);
                }
            }
            else
            {
                i++;
            }
        }

        // Bytes are decoded with the same encoding used to split them.
        return encoding.GetString(bl.ToArray());
    }


    /// <summary>
    /// 轉換成字典表
    /// </summary>
    /// <param name="listin"></param>
    /// <returns></returns>
    public static Dictionary<string, List<string>> getDictionary(List<List<string>> listin)
    {
        Dictionary<string, List<string>> outdir = new Dictionary<string, List<string>>();
        for (int i = 0; i < listin.Count; i++)
        {
            // Rows with an empty first field are skipped; a repeated key keeps the later row, and
            // each stored row still holds its key as element 0.
            if (string.IsNullOrEmpty(listin[i][0]))
                continue;
            outdir[listin[i][0]] = listin[i];
        }
        return outdir;
    }

    public static void DebugOutputGrid(string _titleName, Dictionary<string, List<string>> grid)
    {
        StringBuilder textOutput = new StringBuilder();
        textOutput.Append(_titleName);
        textOutput.Append("\n");

        // Writes each row on its own line with fields joined by |.
        foreach (var kv in grid)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                string sliceVal = kv.Value[i];

                textOutput.Append(sliceVal);

                if (i < kv.Value.Count - 1)
                {
                    textOutput.Append("|");
                }
            }
            textOutput.Append("\n");
        }

        Debug.Log(textOutput);
    }
}
