/*
 * Keeps a per-day count of uploads and stores it in PlayerPrefs as JSON. Awake captures device
 * info, adds today's entry, merges back the stored days, and saves the result. The stored days it
 * merges are today's and any earlier days with zero uploads. Entries are keyed by their yyyy-MM-dd
 * string, so the SortedList's string order is date order. AddUserData and Save share that list,
 * and Save's output is the shape Awake reads back.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Analytics;

public struct UserData
{
    public DateTime date;
    public int mUploadTimes;
    public UserData(DateTime date, int uploadTimes)
    {
        this.date = date;
        mUploadTimes = uploadTimes;
    }

    /// <summary>
    /// Fixed-width year-month-day text, used both as the list key and as the JSON Date value.
    /// </summary>
    public string mDateStr
    {
        get
        {
            return date.ToString(UserDataManager.mDateFormat);
        }
    }

    public bool mIsUpload
    {
        get
        {
            return mUploadTimes > 0;
        }
    }
}

public class UserDataManager : MonoBehaviour
{
    //Json存储键值
    public static readonly string mDataRecordStr = "UserDataRecord";
    //时间格式
    public static readonly string mDateFormat = "yyyy-MM-dd";
    //数据最大保存数
    public static readonly int mMaxRecordNum = 300;

    //设备号
    string deviceNumber;
    //设备类型
    string deviceType;
    //应用名
    string packageName;
    //内部版本号
    string version;

    //排序链表，Key为日期字符串，Value为UserData
    SortedList<string, UserData> mSortedList = new SortedList<string, UserData>();

    /// <summary>
    /// Set in Awake, so it refers to the last component that woke.
    /// </summary>
    public static UserDataManager Instance;

    private void Awake()
    {
        Instance = this;

        deviceNumber = SystemInfo.deviceUniqueIdentifier;

        deviceType = SystemInfo.operatingSystem;

        packageName = Application.identifier;

        version = Application.version;
        
        // Today's entry is added before reading; with nothing stored yet, an empty DayRecord array
        // is read.
        UserData temp = new UserData();
        // Today is added with zero uploads first, so it exists even when nothing is stored. A
        // stored count for today is then summed into it (0 + 2 gives 2).
        temp.date = DateTime.Now;
        temp.mUploadTimes = 0;
        AddUserData(temp);

  

        // With nothing saved yet, the default parses to an empty DayRecord array.
        string str = PlayerPrefs.GetString(mDataRecordStr, "{\"DayRecord\":[]}");
        JsonData userRecordObj = JsonMapper.ToObject(str);
        JsonData dayRecordObj = userRecordObj["DayRecord"];

        for (int i = 0; i < dayRecordObj.Count; i++)
        {
            string dateStr = dayRecordObj[i]["Date"].ToString();
            DateTime date = DateTime.Parse(dateStr);
            int uploadTimes = GameHelper.ToInt(dayRecordObj[i]["UploadTimes"].ToString());

            // A stored day with uploads is dropped unless it is today, so past days with uploads
            // do not survive the Save below.
            if(uploadTimes>0)
            {
                if(string.Compare(dateStr, DateTime.Now.ToString(mDateFormat)) != 0)
                {
                    continue;
                }
            }
         
            UserData d = new UserData();
            d.date = date;
            d.mUploadTimes = uploadTimes;
            AddUserData(d);
        }
        Save();
        

    }

    void CustomEvn()
    {
        // Sends a custom analytics event named "test" with three fixed integer parameters.
        string eventName = "test";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("potions", 10);
        parameters.Add("coins", 20);
        parameters.Add("activeWeapon", 30);

        // Tracking custom event with parameters
        Analytics.CustomEvent(eventName, parameters);

    }

    /// <summary>
    /// 添加数据
    /// </summary>
    public void AddUserData(UserData data)
    {
        // A duplicate date adds its count to the existing one. UserData is a struct, so the
        // modified copy must be written back.
        if (mSortedList.ContainsKey(data.mDateStr))
        {
            UserData d = mSortedList[data.mDateStr];

            d.mUploadTimes+= data.mUploadTimes;
            mSortedList[data.mDateStr] = d;
         
        }
        else
        {
            mSortedList.Add(data.mDateStr, data);
        }

        // Index 0 is the earliest date, so 301 entries lose the oldest one.
        while (mSortedList.Count > mMaxRecordNum)
        {
            mSortedList.RemoveAt(0);
        }


    }

    /// <summary>
    /// 保存数据到本地
    /// </summary>
    public void Save()
    {
        StringBuilder s = new StringBuilder();
        JsonWriter json = new JsonWriter(s);

        // Writes {"DayRecord":[{"Date":...,"UploadTimes":...}]}, matching the keys Awake reads.
        json.WriteObjectStart();
        json.WritePropertyName("DayRecord");
        json.WriteArrayStart();
        foreach (KeyValuePair<string, UserData> a in mSortedList)
        {
            json.WriteObjectStart();
            json.WritePropertyName("Date");
            json.Write(a.Value.mDateStr);
            json.WritePropertyName("UploadTimes");
            json.Write(a.Value.mUploadTimes);
            json.WriteObjectEnd();
        }
        json.WriteArrayEnd();
        json.WriteObjectEnd();

        // Replaces the whole stored record.
        PlayerPrefs.SetString(mDataRecordStr, s.ToString());
    }
}
