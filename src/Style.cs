using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

// The style values of one node, by InfosEnum.Name; a missing value gives the type's default.
public class Style
{
    // The content's "textStyles": a colour by text style name.
    public static JObject TextStyles = new JObject();

    private JObject mValues;

    public Style(JObject pValues)
    {
        mValues = pValues ?? new JObject();
    }

    public bool InfoExist(InfosEnum pInfo)
    {
        return mValues[pInfo.Name] != null;
    }

    public Color GetColor(InfosEnum pInfo)
    {
        return ToColor(mValues[pInfo.Name]);
    }

    public int GetInteger(InfosEnum pInfo)
    {
        return (int?)mValues[pInfo.Name] ?? 0;
    }

    public Vector3 GetVec3(InfosEnum pInfo)
    {
        JToken lValue = mValues[pInfo.Name];
        return lValue == null ? Vector3.zero : new Vector3((float)lValue[0], (float)lValue[1], (float)lValue[2]);
    }

    public static void ApplyOnText(string pName, Text pText)
    {
        if (TextStyles[pName] != null)
        {
            pText.color = ToColor(TextStyles[pName]);
        }
    }

    private static Color ToColor(JToken pValue)
    {
        return pValue == null ? new Color() : new Color((float)pValue[0], (float)pValue[1], (float)pValue[2], (float)pValue[3]);
    }
}
