using UnityEngine;
using System.Collections;

// A menu that shows a DataNode: a list, a popup, or an item of a list.
public interface IMenu<out TStyle, out TData>
    where TStyle : InfosEnum
    where TData : InfosEnum
{
    DataNode CurrentData { get; }
    RectTransform RectTr { get; }
    bool IsPopup { get; }
    bool IsSelected { get; }

    void Init(DataNode pDesc, Transform pParent, Style pStyle);
    IEnumerator OnOpen();
    IEnumerator OnClose();
    void Select(DataNode pNode);
    void Deselect(DataNode pNode);
}
