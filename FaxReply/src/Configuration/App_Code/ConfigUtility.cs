/*
 * Reflection helpers that join configuration field objects to ADO.NET tables. A holder declares
 * private fields whose types derive from TypeFieldBase<T> or DataFieldBase<T>. Those bases carry
 * private fields tagged "Name", "Type" or "Data", which GetTypeFields and GetDataFields locate
 * through GetFieldBaseType. The public methods then add one column per holder field, fill one row
 * with current values, or copy a stored table's first row back into the objects held by
 * Configurator.App. SetNameField runs in a base constructor, so each column name exists before any
 * of this.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Linq;
using FaxReply.App_Code;

namespace FaxReply.Configuration.App_Code
{
    public sealed class ConfigUtility
    {
        /// <summary>
        /// Set the field marked with the given attribute name to the target's type name.
        /// </summary>
        /// <param name="target">target field set value.</param>
        /// <param name="type">target type.</param>
        /// <param name="attribute">set into the filed type name.</param>
        public static void SetNameField(Object target, Type type, String attribute)
        {
            // DeclaredOnly with NonPublic sees only fields declared directly on type, so callers
            // must pass the class that declares the tagged field.
            FieldInfo[] srcFields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            foreach (FieldInfo field in srcFields)
            {
                object[] attrs = field.GetCustomAttributes(typeof(FieldInformationAttribute), false);
                // Only the first FieldInformationAttribute on a field is checked, and the match is
                // case-sensitive.
                if (attrs.Length > 0 && (attrs[0] as FieldInformationAttribute).DefineName.Equals(attribute))
                {
                    // Stores the runtime class name of target, not of type; a MessageDefine.ID
                    // instance gets "ID", since nested types report only their own name.
                    field.SetValue(target, target.GetType().Name);
                    // Stops at the first match, so a second field with the same tag stays unset.
                    break;
                }
            }
        }

        /// <summary>
        /// Load the data from Configurator.App App settings data table.
        /// </summary>
        /// <param name="dataTable">src data table.</param>
        /// <param name="type">target types.</param>
        public static void LoadDataField(DataTable dataTable, Type type)
        {
            if (dataTable == null) return;

            // Private fields whose types do not derive from DataFieldBase<> come back with null
            // lookups and are skipped.
            FieldInfo[] srcFields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            foreach (FieldInfo field in srcFields)
            {
                FieldInfo nameField = null, dataField = null;
                GetDataFields(field, out nameField, out dataField);

                if (nameField != null && dataField != null)
                {
                    // Field objects are read from the live Configurator.App, so type must be that
                    // instance's type; the object's Name picks the column.
                    String findColumn = nameField.GetValue(field.GetValue(Configurator.App)).ToString();
                    // Only the first row is read, so the table needs at least one row; a missing
                    // column or a DBNull cell keeps the current value.
                    if (!dataTable.Columns.IndexOf(findColumn).Equals(-1) && !dataTable.Rows[0][findColumn].Equals(DBNull.Value))
                    {
                        // The cell object is assigned unchanged, so its runtime type must fit the
                        // data field's declared type.
                        dataField.SetValue(field.GetValue(Configurator.App), dataTable.Rows[0][findColumn]);
                    }
                }
            }
        }

        /// <summary>
        /// According to the field create a data table schema.
        /// </summary>
        /// <param name="dataTable">target data table.</param>
        /// <param name="holder">get the fill attribute data type.</param>
        /// <param name="type">target types.</param>
        /// <param name="mapType">table create mapping type.</param>
        public static void CreateSchemaByDataField(DataTable dataTable, object holder, Type type, MappingType mapType)
        {
            if (dataTable == null) return;

            FieldInfo[] srcFields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            List<object> srcData = new List<object>();
            foreach (FieldInfo field in srcFields)
            {
                FieldInfo nameField = null, dataField = null;
                GetDataFields(field, out nameField, out dataField);

                if (nameField != null && dataField != null)
                {
                    // Column name is the field object's Name and column type is the declared type
                    // of its Data field; a repeated name makes Columns.Add throw.
                    dataTable.Columns.Add(nameField.GetValue(field.GetValue(holder)).ToString(), dataField.FieldType);
                    dataTable.Columns[dataTable.Columns.Count - 1].ColumnMapping = mapType;
                    srcData.Add(dataField.GetValue(field.GetValue(holder)));
                }
            }
            // Rows.Add fills columns by position from the first, so values line up only if the
            // table had no columns before; with no data fields an empty row is still added.
            dataTable.Rows.Add(srcData.ToArray());
        }

        /// <summary>
        /// According to the field create a data table schema.
        /// </summary>
        /// <param name="dataTable">target data table.</param>
        /// <param name="holder">get the fill attribute data type.</param>
        /// <param name="type">target types.</param>
        /// <param name="mapType">table create mapping type.</param>
        public static void CreateSchemaByTypeField(DataTable dataTable, object holder, Type type, MappingType mapType)
        {
            if (dataTable == null) return;

            FieldInfo[] srcFields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            foreach (FieldInfo field in srcFields)
            {
                FieldInfo nameField = null, typeField = null;
                GetTypeFields(field, out nameField, out typeField);

                if (nameField != null && typeField != null)
                {
                    // Here the column type is the Type value stored in the object, for
                    // TypeFieldBase<String> that is String, and no row is added.
                    dataTable.Columns.Add(nameField.GetValue(field.GetValue(holder)).ToString(), typeField.GetValue(field.GetValue(holder)) as Type);
                    dataTable.Columns[dataTable.Columns.Count - 1].ColumnMapping = mapType;
                }
            }
        }

        /// <summary>
        /// Get two fields from target type and check if specific type.
        /// </summary>
        /// <param name="srcField">src type.</param>
        /// <param name="nameField">recept data name.</param>
        /// <param name="dataField">recept data name.</param>
        private static void GetDataFields(FieldInfo srcField, out FieldInfo nameField, out FieldInfo dataField)
        {

            // The search starts at the declared type's base, so only fields typed as subclasses of
            // DataFieldBase<> match.
            Type fieldBase = GetFieldBaseType(srcField.FieldType.BaseType, typeof(DataFieldBase<>));

            nameField = dataField = null;
            if (fieldBase == null) return;

            // fieldBase is the constructed type, such as DataFieldBase<String>, so these FieldInfo
            // objects can read and write the held field objects.
            FieldInfo[] fields = fieldBase.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            object[] attrs;

            foreach (FieldInfo field in fields)
            {
                attrs = field.GetCustomAttributes(typeof(FieldInformationAttribute), false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as FieldInformationAttribute).DefineName.Equals(ConfigConstant.FI_DATA_FIELD_BASE_NAME))
                    {
                        nameField = field;
                    }
                    else if ((attrs[0] as FieldInformationAttribute).DefineName.Equals(ConfigConstant.FI_DATA_FIELD_BASE_DATA))
                    {
                        dataField = field;
                    }
                }
            }
        }

        /// <summary>
        /// Get two fields from target type and check if specific type.
        /// </summary>
        /// <param name="srcField">src type.</param>
        /// <param name="nameField">recept data name.</param>
        /// <param name="typeField">recept data name.</param>
        private static void GetTypeFields(FieldInfo srcField, out FieldInfo nameField, out FieldInfo typeField)
        {
            // Same search as GetDataFields, but against TypeFieldBase<> and the "Type" tag.
            Type fieldBase = GetFieldBaseType(srcField.FieldType.BaseType, typeof(TypeFieldBase<>));

            nameField = typeField = null;

            if (fieldBase == null) return;

            FieldInfo[] fields = fieldBase.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            object[] attrs;
            foreach (FieldInfo field in fields)
            {
                attrs = field.GetCustomAttributes(typeof(FieldInformationAttribute), false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as FieldInformationAttribute).DefineName.Equals(ConfigConstant.FI_TYPE_FIELD_BASE_NAME))
                    {
                        nameField = field;
                    }
                    else if ((attrs[0] as FieldInformationAttribute).DefineName.Equals(ConfigConstant.FI_TYPE_FIELD_BASE_TYPE))
                    {
                        typeField = field;
                    }
                }
            }
        }

        /// <summary>
        /// Get target field type define if match.
        /// </summary>
        /// <param name="baseType">src base type.</param>
        /// <param name="targetType">match type.</param>
        /// <returns>maybe return null for base type is not target type.</returns>
        private static Type GetFieldBaseType(Type baseType, Type targetType)
        {
            // Passing the top of the chain without a match yields null.
            if (baseType == null) return null;
            // Generic types match by open definition, others by equality; for MessageDefine.ID the
            // first step sees TypeFieldBase<String>, whose definition is TypeFieldBase<>, and
            // returns TypeFieldBase<String>.
            if ((baseType.IsGenericType && baseType.GetGenericTypeDefinition().Equals(targetType)) ||
                (!baseType.IsGenericType && baseType.Equals(targetType)))
            {
                return baseType;
            }
            return GetFieldBaseType(baseType.BaseType, targetType);
        }
    }
}
