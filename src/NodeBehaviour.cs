using Newtonsoft.Json.Linq;

// How a node is shown: the menu (prefab and class name) that shows it, its style and its modules.
public class NodeBehaviour
{
    public string Menu;
    public Style MainStyle;
    public JObject ModulesNode;

    public NodeBehaviour(JObject pJson)
    {
        Menu = (string)pJson["menu"];
        MainStyle = new Style((JObject)pJson["style"]);
        ModulesNode = (JObject)pJson["modules"] ?? new JObject();
    }
}
