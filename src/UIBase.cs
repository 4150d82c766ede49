/// <summary>
/// Base of the panels: binds children as UIBaseChild does, but by the "m" prefix ("mBtn", "mGO",
/// "mText", ...). A button "mBtnClose:Close" is stored as "mBtnClose" and its click calls Close.
/// "_m" names belong to the UIBaseChild items inside the panel.
/// </summary>
public class UIBase : UIBaseChild
{
    protected override string Prefix { get { return "m"; } }

    protected override string ButtonKey(string objName)
    {
        return objName.Split(':')[0];
    }
}
