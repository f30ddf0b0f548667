// Stand-in for uFrame (outside library): the inspector-grouping attributes of generated views.
using System;

namespace uFrame.Attributes
{
    /// <summary>Groups a view's inspector field under a heading.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UFGroup : Attribute
    {
        public UFGroup(string name) { }
    }

    /// <summary>Marks the flag that switches a group's binding on or off.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UFToggleGroup : Attribute
    {
        public UFToggleGroup(string name) { }
    }
}
