using UnityEngine;
using UnityEngine.UI;

#if !(UNITY_ANDROID || UNITY_WP8 || UNITY_IPHONE)
using LibVLCSharp.Unity;
using LibVLCSharp.Shared;
#endif



// VideoPopupStyle :
// -> VideoPopup_Size : Vector2
// -> VideoPopup_Position : Vector2

public class VideoPopupStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "VideoPopup";
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.Popup;
    }

    public VideoPopupStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc, InfosEnum.Template.Jalrobex)
    {
    }

    // Taille de la vidéo
    public static VideoPopupStyle Size = new VideoPopupStyle("VideoPopup_Size", InfosEnum.InfosType.Vector2, "Taille du lecteur vidéo");

    // Position de la vidéo
    public static VideoPopupStyle Position = new VideoPopupStyle("VideoPopup_Position", InfosEnum.InfosType.Vector2, "Position du lecteur vidéo");
}
