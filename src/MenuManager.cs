/*
 * Instantiates the prefab that a node's Menu names and opens it in MenuArea. An open popup is
 * always closed first; a new popup only becomes the popup and selects its node in the main menu,
 * while any other menu also closes and replaces the main menu.
 */
using UnityEngine;

// Opens the menus that show the nodes: one main menu in MenuArea, and one popup over it.
public class MenuManager : MonoBehaviour
{
    public Transform MenuArea;

    private IMenu<InfosEnum, InfosEnum> mMainMenu;
    private IMenu<InfosEnum, InfosEnum> mPopup;

    public void Open(DataNode pNode)
    {
        IMenu<InfosEnum, InfosEnum> lMenu = Instantiate(Resources.Load<GameObject>(pNode.Behaviour.Menu)).GetComponent<IMenu<InfosEnum, InfosEnum>>();
        Close(mPopup);
        mPopup = null;
        if (lMenu.IsPopup)
        {
            mPopup = lMenu;
            if (mMainMenu != null)
            {
                mMainMenu.Select(pNode);
            }
        }
        else
        {
            Close(mMainMenu);
            mMainMenu = lMenu;
        }
        lMenu.Init(pNode, MenuArea, pNode.Behaviour.MainStyle);
        ((MonoBehaviour)lMenu).StartCoroutine(lMenu.OnOpen());
    }

    /// <summary>
    /// Closing only starts the menu's OnClose routine; the object itself stays.
    /// </summary>
    private void Close(IMenu<InfosEnum, InfosEnum> pMenu)
    {
        if (pMenu != null)
        {
            ((MonoBehaviour)pMenu).StartCoroutine(pMenu.OnClose());
        }
    }
}
