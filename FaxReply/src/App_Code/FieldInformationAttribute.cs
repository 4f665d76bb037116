using System;

namespace FaxReply.App_Code
{
    /// <summary>
    /// Attribute for including information on field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class FieldInformationAttribute : Attribute
    {
        /// <summary>
        /// DefinetionTable.xlsで定義されている名称を取得します。
        /// </summary>
        public string DefineName { get; private set; }

        /// <summary>
        /// パブリックコンストラクタです。
        /// </summary>
        /// <param name="defineName">DefinetionTable.xlsで定義されている名称</param>
        public FieldInformationAttribute(string defineName)
        {
            this.DefineName = defineName;
        }
    }
}
