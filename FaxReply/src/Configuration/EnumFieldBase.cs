/*
 * Constructing a subclass sets every public instance property to its own name, so each property
 * must be writable and accept a string.
 */
using System.Reflection;

namespace FaxReply.Configuration
{
    public abstract class EnumFieldBase
    {
        public EnumFieldBase()
        {
            PropertyInfo [] properties = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);

            foreach (PropertyInfo property in properties)
            {
                property.SetValue(this, property.Name, null);
            }
        }
    }
}
