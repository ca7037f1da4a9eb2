using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Base of the lists: which children they show, in what order and pack, and their items.
public class BaseListBehavior : MonoBehaviour
{
    // The children that name a menu, sorted by name.
    public List<DataNode> FilterAndSortChildren(DataNode pNode)
    {
        return pNode.Children.Where(c => !string.IsNullOrEmpty(c.Behaviour.Menu)).OrderBy(c => c.Name).ToList();
    }

    // The same children, grouped by pack in order; those without a pack under "nopack".
    public Dictionary<string, List<DataNode>> FilterSortAndPackChildren(DataNode pNode)
    {
        return FilterAndSortChildren(pNode)
            .GroupBy(c => string.IsNullOrEmpty(c.Pack) ? "nopack" : c.Pack)
            .ToDictionary(g => g.Key, g => g.ToList());
    }

    public IMenu<InfosEnum, InfosEnum> CreateItem(DataNode pNode, Transform pParent)
    {
        SimpleMenuItem lItem = Instantiate(Resources.Load<GameObject>("SimpleMenuItem")).GetComponent<SimpleMenuItem>();
        lItem.Init(pNode, pParent, pNode.Behaviour.MainStyle);
        return lItem;
    }

    public void RemoveItem(IMenu<InfosEnum, InfosEnum> pItem)
    {
        Destroy(pItem.RectTr.gameObject);
    }
}
