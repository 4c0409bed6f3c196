/*
 * Field attribute that stores one description string, set through its constructor.
 */
using System;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class DrawInNodeEditorAttribute : Attribute 
{
    public string description;
    
    public DrawInNodeEditorAttribute(string description)
    {
        this.description = description;
    }
    

}
