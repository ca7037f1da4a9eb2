using System.Collections.Generic;
using Newtonsoft.Json.Linq;

// Reads a node's availability from its "dispos" module: a status by date (yyyy-MM-dd).
public class AvailablityModule
{
    public enum AvailabilityStatus { OPEN, CLOSED, UNAVAILABLE }

    public class Availablity
    {
        public Dictionary<string, AvailabilityStatus> statusByDate;
    }

    public Availablity GetAvailablity(DataNode pNode)
    {
        JToken lDispos = pNode.Behaviour.ModulesNode["dispos"];
        if (lDispos == null)
        {
            return null;
        }
        return new Availablity { statusByDate = lDispos.ToObject<Dictionary<string, AvailabilityStatus>>() };
    }
}
