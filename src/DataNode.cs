/*
 * Builds the whole subtree recursively from one JSON object; each Url joins the parent's Url and
 * the name, so root "/" gives child "a" the Url "/a" and its child "b" the Url "/a/b".
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

// A node of the content tree, built from the content's JSON.
public class DataNode
{
    public string Name;
    public string Url;
    public string Pack;
    public List<DataNode> Children = new List<DataNode>();
    public NodeBehaviour Behaviour;

    public DataNode(JObject pJson, DataNode pParent = null)
    {
        Name = (string)pJson["name"];
        Url = pParent == null ? "/" : pParent.Url.TrimEnd('/') + "/" + Name;
        Pack = (string)pJson["pack"];
        Behaviour = new NodeBehaviour(pJson);
        foreach (JObject lChild in pJson["children"] ?? new JArray())
        {
            Children.Add(new DataNode(lChild, this));
        }
    }
}
