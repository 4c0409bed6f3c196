/*
 * Class attribute holding a hide flag and a replacement context text, both set once through the
 * constructor and read-only afterwards.
 */
using System;

[System.AttributeUsage(System.AttributeTargets.Class)]
public class ActionAttribute : Attribute {
    public bool hide { get; private set; }
    public string contextText { get; private set; }

    public ActionAttribute(bool HideNode, string ReplacedContextText)
    {
        this.hide = HideNode;
        this.contextText = ReplacedContextText;
    }

}
