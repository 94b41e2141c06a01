using System;

/// <summary> 인스펙터에서 필드를 설명하는 문구 </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DescriptionAttribute : Attribute
{
    public DescriptionAttribute(string description)
    {
    }
}
