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
        [FieldInformation(ConfigConstant.FI_TYPE_FIELD_BASE_NAME)]
        private String _name;
        public String Name { get { return this._name; } }

        [FieldInformation(ConfigConstant.FI_TYPE_FIELD_BASE_TYPE)]
        private Type _type = typeof(T);

        public TypeFieldBase()
        {
            // TypeFieldBase<T> is passed here because DeclaredOnly lookups find _name only on the
            // class that declares it.
            ConfigUtility.SetNameField(this, typeof(TypeFieldBase<T>), ConfigConstant.FI_TYPE_FIELD_BASE_NAME);
        }
    }
}
