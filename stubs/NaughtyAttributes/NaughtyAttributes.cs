// Stand-in for the NaughtyAttributes inspector attributes (editor-only, no effect at run time).
using System;

namespace NaughtyAttributes
{
    public enum EColor { Gray, Orange, Yellow, Green }
    public enum EInfoBoxType { Normal, Warning, Error }

    /// <summary>
    /// Constructor arguments in this file are dropped; the real attributes keep them as properties
    /// for their inspector drawers to read.
    /// </summary>
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string label) { }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class HorizontalLineAttribute : Attribute
    {
        public HorizontalLineAttribute(float height = 2, EColor color = EColor.Gray) { }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition) { }
    }

    public class HideIfAttribute : Attribute
    {
        public HideIfAttribute(string condition) { }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string text = null) { }
    }

    public class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string text, EInfoBoxType type = EInfoBoxType.Normal) { }
    }

    public class SortingLayerAttribute : Attribute
    {
    }

    public class DropDownListAttribute : Attribute
    {
        public DropDownListAttribute(string valuesName) { }
    }
}
