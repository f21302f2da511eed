/*
 * Static helpers used across the game: a device check from reported RAM and VRAM, recursive child
 * search and layer setting, clock readings, logging gated by GameConstants.VERBOSE_DEBUGGING,
 * number and time formatting, and typed reads from string-keyed dictionaries with defaults. Apart
 * from two thin wrappers, the methods do not call one another, and the only state is the two
 * threshold fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UtilScript : MonoBehaviour
{
    /// <summary>
    /// Thresholds are in megabytes, the unit SystemInfo reports; a reading must be strictly above
    /// its threshold to count as high.
    /// </summary>
    static int config_minRam = 200;
    static int config_minVram = 16;

    public static bool isShittyDevice()
    {
        return UtilScript.advIsShitty();
    }

    public static bool advIsShitty()
    {
        // -1 not found, 0 found (low), 1 found (high)
        int vram = SystemInfo.graphicsMemorySize;
        int RAM = SystemInfo.systemMemorySize;
        short vramFlag = -1;
        short ramFlag = -1;
        if (vram > 0)
        {
            if (vram > config_minVram)
            {
                vramFlag = 1;
            }
            else
            {
                vramFlag = 0;
            }
        }
        if (RAM > 0)
        {
            if (RAM > config_minRam)
            {
                ramFlag = 1;
            }
            else
            {
                ramFlag = 0;
            }
        }
        // False comes back only when both readings are known and above their thresholds. A missing
        // reading (0 or less) or any low one yields true, whichever branch runs. For example, 16
        // MB of VRAM is not above 16, so the result is true.
        if (ramFlag == -1 || vramFlag == -1)
        {
            if (ramFlag == 1)
            {
                return true;
            }
            if (vramFlag == 1)
            {
                return true;
            }
        }
        else if ((ramFlag == 1) && (vramFlag == 1))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The search is depth-first: a child's matching descendants are added before the child itself,
    /// and go itself is never tested. No match gives an empty list.
    /// </summary>
    public static List<GameObject> FindChildenWithTag(GameObject go, string tag)
    {
        List<GameObject> result = new List<GameObject>();
        foreach (Transform transform in go.transform)
        {
            GameObject child = transform.gameObject;
            List<GameObject> childMatches = FindChildenWithTag(child, tag);
            if (0 < childMatches.Count)
            {
                result.AddRange(childMatches);
            }
            if (tag == child.tag)
            {
                result.Add(child);
            }
        }
        return result;
    }

    /// <summary>
    /// Milliseconds within the current minute, from 0 to 59999; the count restarts each minute.
    /// </summary>
    public static int Millis()
    {
        return System.DateTime.Now.Millisecond + (System.DateTime.Now.Second * 1000);
    }

    public static void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    public static float CurrentUnixTime()
    {
        return UnixTime(System.DateTime.UtcNow);
    }

    /// <summary>
    /// Counts seconds since the epoch built below. DateTime subtraction ignores Kind, so a local
    /// time is measured as if it were UTC; CurrentUnixTime passes UtcNow.
    /// </summary>
    public static float UnixTime(DateTime useTime)
    {
        System.DateTime epochDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        return (float)(useTime - epochDateTime).TotalSeconds;
    }

    /// <summary>
    /// These wrappers forward to the matching Debug call only when GameConstants.VERBOSE_DEBUGGING
    /// is true, so with it off even errors are dropped.
    /// </summary>
    public static void Log(string s)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.Log(s);
        }
    }
    public static void Log(object message, UnityEngine.Object context)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.Log(message, context);
        }
    }
    public static void LogWarning(string s)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.LogWarning(s);
        }
    }
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.LogWarning(message, context);
        }
    }
    public static void LogError(string s)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.LogError(s);
        }
    }
    public static void LogError(object message, UnityEngine.Object context)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.LogError(message, context);
        }
    }

    public static string GetiPhoneDocumentsPath()
    {
        // Your game has read+write access to /var/mobile/Applications/XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX/Documents
        // Application.dataPath returns               /var/mobile/Applications/XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX/myApp.app/Data
        // Strip "/Data" from path
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip application name
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }
    /// <summary>
    /// The "#,#" pattern groups digits with the current culture's separator, e.g. 1234567 as
    /// "1,234,567", and renders 0 as an empty string.
    /// </summary>
    public static string FormatNumber(long num)
    {
        return string.Format("{0:#,#}", num);
    }

    public static string FormatLargeValues(int intValue)
    {
        // Zero decimals make _decimalPlace 1, so its multiplies and divides leave values
        // unchanged.
        int decimalNum = 0;
        float _decimalPlace = Mathf.Pow(10, decimalNum);
        int divisor = 1;
        string suffix = string.Empty;
        // From 100000 up, the value becomes truncated millions plus leftover thousands: 2345678
        // gives "2M345K", 150000 drops the millions part to give "150K", and 1000500 gives "1M0K".
        if (intValue >= 100000)
        {
            // Millions
            divisor = 1000000;
            suffix = "M";
            int div = ((intValue * (int)_decimalPlace) / divisor);
            float output = (float)div / _decimalPlace;

            string format = string.Empty;
            if (output > 0)
                format += output + suffix;

            // get tens and up
            int temp = intValue % 1000000;
            divisor = 1000;
            div = ((temp * (int)_decimalPlace) / divisor);
            output = (float)div / _decimalPlace;

            format = format + output + "K";
            return format;
        }
        else
        {
            // Below 100000 the divisor stays 1, so the value is only grouped: 12345 gives
            // "12,345", and 0, which formats as empty, becomes "0".
            intValue = (int)((intValue * (int)_decimalPlace) / divisor);
            float output = (float)intValue / _decimalPlace;
            string format = string.Format("{0:#,#}", output);
            if (format == string.Empty)
                format = "0";
            return format + suffix;
        }
    }

    /// <summary>
    /// Each ParseJson reader returns dflt only for an absent key. A present key goes through
    /// System.Convert, so a null value reads as 0 for the number types and a non-numeric string
    /// throws.
    /// </summary>
    public static int ParseJsonInt(System.Collections.Generic.Dictionary<string, object> dict, string key, int dflt = 0)
    {
        if (dict.ContainsKey(key))
        {
            return System.Convert.ToInt32(dict[key]);
        }
        else
        {
            return dflt;
        }
    }

    public static float ParseJsonFloat(System.Collections.Generic.Dictionary<string, object> dict, string key, float dflt = -1)
    {
        if (dict.ContainsKey(key))
        {
            return (float)System.Convert.ToDecimal(dict[key]);
        }
        else
        {
            return dflt;
        }
    }

    public static bool ParseJsonBool(System.Collections.Generic.Dictionary<string, object> dict, string key, bool dflt = false)
    {
        if (dict.ContainsKey(key))
        {
            // Only a value converting to exactly 1 is true: 2 reads as false, and a bool true
            // converts to 1.
            return System.Convert.ToInt32(dict[key]) == 1;
        }
        else
        {
            return dflt;
        }
    }

    public static string ParseJsonString(System.Collections.Generic.Dictionary<string, object> dict, string key, string dflt = null)
    {
        if (dict.ContainsKey(key))
        {
            return System.Convert.ToString(dict[key]);
        }
        else
        {
            return dflt;
        }
    }

    // for some reason facebook sends birthday/graduation dates as m/d/yyyy. But the API and the docs say its d/m/yyyy.
    // I'm betting that they mix it up sometimes. Hence why this returns a date object nullable.
    public static DateTime? ParseFBDate(string dateString)
    {
        if (dateString == null)
        {
            return null;
        }
        // Exactly three integer parts are required; any other count or a non-integer part gives
        // null.
        string[] dateArray = dateString.Split('/');

        // null if the date part count != 3
        if (dateArray.Length != 3)
        {
            return null;
        }

        int firstGroup;
        if (!int.TryParse(dateArray[0], out firstGroup))
        {
            return null;
        }
        int secondGroup;
        if (!int.TryParse(dateArray[1], out secondGroup))
        {
            return null;
        }
        int thirdGroup;
        if (!int.TryParse(dateArray[2], out thirdGroup))
        {
            return null;
        }

        try
        {
            // The first field is the month, the second the day and the third the year. A month
            // above 12 or a day past the month's end throws and yields null.
            return new System.DateTime(thirdGroup, firstGroup, secondGroup);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }

    public static string GetTimeformat(int time)
    {
        // Converts seconds to minutes:seconds, each padded to two digits: 125 gives "02:05", and
        // 6000 gives "100:00".
        return (time / 60).ToString("00") + ":" + (time % 60).ToString("00");
    }
}
