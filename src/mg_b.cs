/*
 * Wraps values as Base64 of their UTF-8 text and reads them back, using the invariant culture so
 * numbers such as 1.5 round-trip regardless of device locale, and reports an empty JsonData
 * through mg_msg.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text;
using LitJson;

public class mg_b : MonoBehaviour
{
    public static mg_b GetInst = null;

    public string[] en;

    void Awake()
    {
        GetInst = this;

        // Caches the encodings of the strings 0 through 108 so callers can look them up by index.
        en = new string[109];
        for (int i = 0; i < en.Length; i++)
        {
            en[i] = e(i.ToString());
        }
    }

    public string e(string value)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
    }
    public string e(int value)
    {
        return e(value.ToString(CultureInfo.InvariantCulture));
    }
    public string e(float value)
    {
        return e(value.ToString(CultureInfo.InvariantCulture));
    }
    public string e(double value)
    {
        return e(value.ToString(CultureInfo.InvariantCulture));
    }

    public string d_str(string value)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(value));
    }
    public int d_int(string value)
    {
        // Every d_ reader throws if the input is not valid Base64 or the decoded text does not
        // parse as the requested type.
        return int.Parse(d_str(value), CultureInfo.InvariantCulture);
    }
    public float d_float(string value)
    {
        return float.Parse(d_str(value), CultureInfo.InvariantCulture);
    }
    public double d_double(string value)
    {
        return double.Parse(d_str(value), CultureInfo.InvariantCulture);
    }

    public bool jsonCheck(int index, JsonData json)
    {
        // Index 3 gives 3 × 3 = 9, shown as Error_No.100009; returning true signals that the data
        // is unusable.
        if (json == null || json.Count == 0) { mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000")); return true; }
        return false;
    }
}
