// One value that a menu's style or data declares: its name (what a Style looks it up by), type,
// description and template.
public abstract class InfosEnum
{
    public enum EnumerationType { Style, Data }
    public enum InfosType { Integer, Color, String, Vector2, Vector3 }
    public enum MenuType { Main, Popup }
    public enum Template { Jalrobex }

    public readonly string Name;
    public readonly InfosType Type;
    public readonly string Description;
    public readonly Template UsedTemplate;

    public abstract EnumerationType GetEnumType();
    public abstract string GetRefClassName();
    public abstract MenuType GetMenuType();

    public InfosEnum(string name, InfosType type, string desc, Template template)
    {
        Name = name;
        Type = type;
        Description = desc;
        UsedTemplate = template;
    }
}
