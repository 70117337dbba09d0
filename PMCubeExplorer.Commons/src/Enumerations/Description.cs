using System;

namespace PMCubeExplorer.Commons.Enumerations
{
    /// <summary>
    /// Put this on enum members. Its text is what AbstractEnumValueConverter shows and parses back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Description : Attribute
    {
        public string FieldDescription { get; private set; }

        /// <summary>
        /// Sets the string value for a particular enum value
        /// </summary>
        public Description(string description)
        {
            FieldDescription = description;
        }
    }
}
