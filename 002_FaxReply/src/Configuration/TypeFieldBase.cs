/*
 * Each instance stores its runtime class name and typeof(T) in tagged private fields that the
 * schema builders read.
 */
using System;
using FaxReply.App_Code;
using FaxReply.Configuration.App_Code;

namespace FaxReply.Configuration
{
    public abstract class TypeFieldBase<T>
    {
        [FieldInformation("Name")]
        private String _name;
        public String Name { get { return this._name; } }

        [FieldInformation("Type")]
        private Type _type = typeof(T);

        public TypeFieldBase()
        {
            // TypeFieldBase<T> is passed here because DeclaredOnly lookups find _name only on the
            // class that declares it.
            ConfigUtility.SetNameField(this, typeof(TypeFieldBase<T>), "Name");
        }
    }
}
