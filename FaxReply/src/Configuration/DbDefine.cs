/*
 * Describes database table layouts as classes whose property names list the columns. They cover
 * the work table for received pages and the SQL Server Compact INFORMATION_SCHEMA.TABLES and
 * INFORMATION_SCHEMA.COLUMNS views. DbFieldBase makes ToString return the bare class name.
 * INFORMATION_SCHEMA_BASE overrides that by turning the last underscore into a dot, so the view
 * classes print their dotted view names. TABLE_CATALOG, TABLE_SCHEMA and TABLE_NAME sit in one
 * abstract base because both views carry them.
 */

namespace FaxReply.Configuration
{
    /// <summary>
    /// データベース定義の基底クラス
    /// </summary>
    public abstract class DbFieldBase : EnumFieldBase
    {
        /// <summary>
        /// 現在のオブジェクトを表す System.String を返します。
        /// </summary>
        /// <returns>現在のオブジェクトを表す System.String。</returns>
        public override string ToString()
        {
            // Type.Name has no namespace or enclosing class, so a nested type gives just its own
            // name, for example WRK_RECEIVESHEET.
            return this.GetType().Name;
        }
    }

    /// <summary>
    /// ワーキング テーブルの拡張クラスをまとめたもの
    /// </summary>
    public sealed class DbDefine
    {
        /// <summary>
        /// ワーク テーブル スキーマ 列を表します。
        /// </summary>
        public sealed class WRK_RECEIVESHEET : DbFieldBase
        {
            /// <summary>
            /// ページ番号 を表します。
            /// </summary>
            public string PAGE_NO { get; private set; }

            /// <summary>
            /// 原稿 ファイル パスを表します。
            /// </summary>
            public string ORG_PATH { get; private set; }

            /// <summary>
            /// サムネイル ファイル パスを表します。
            /// </summary>
            public string THUMB_PATH { get; private set; }

            /// <summary>
            /// 原稿 画像 横サイズを表します。
            /// </summary>
            public string ORG_WIDTH { get; private set; }

            /// <summary>
            /// 原稿 画像 縦サイズを表します。
            /// </summary>
            public string ORG_HEIGHT { get; private set; }

            /// <summary>
            /// 原稿 画像 DPI(DOT PAR INCH) 横解像度を表します。
            /// </summary>
            public string ORG_DPI_X { get; private set; }

            /// <summary>
            /// 原稿 画像 DPI(DOT PAR INCH) 縦解像度を表します。
            /// </summary>
            public string ORG_DPI_Y { get; private set; }
        }

        /// <summary>
        /// INFORMATION_SCHEMA * テーブル に準拠した基底クラス
        /// </summary>
        public abstract class INFORMATION_SCHEMA_BASE : DbFieldBase
        {
            #region Methods

            /// <summary>
            /// 現在のオブジェクトを表す System.String を返します。
            /// </summary>
            /// <returns>現在のオブジェクトを表す System.String。</returns>
            public override string ToString()
            {
                // Starts from the bare type name given by DbFieldBase.
                var name = base.ToString();
                // The last underscore is taken so the one inside INFORMATION_SCHEMA stays; a
                // derived name with no underscore would give -1 here and make Remove throw.
                var last = name.LastIndexOf("_");
                // Worked example: INFORMATION_SCHEMA_COLUMNS has its last underscore at index 18,
                // so the result is INFORMATION_SCHEMA.COLUMNS.
                name = name.Remove(last, 1).Insert(last, ".");

                // Only the two sealed view classes reach this override, and each yields its own
                // dotted name.
                return name;
            }
            #endregion
        }

        /// <summary>
        /// INFORMATION_SCHEMA.TABLE/COLUMNS 共通部分
        /// </summary>
        public abstract class INFORMATION_SCHEMA_TABLEBASE : INFORMATION_SCHEMA_BASE
        {
            /// <summary>
            /// These setters are protected, unlike the private setters of the derived classes, so
            /// code in either view class can assign the shared columns.
            /// </summary>
            public string TABLE_CATALOG { get; protected set; }
                       
            public string TABLE_SCHEMA { get; protected set; }
                       
            public string TABLE_NAME { get; protected set; }
        }
        
        /// <summary>
        /// INFORMATION_SCHEMA.TABLE 相当
        /// </summary>
        public sealed class INFORMATION_SCHEMA_TABLES : INFORMATION_SCHEMA_TABLEBASE
        {
            /// <summary>
            /// Each property stands for one INFORMATION_SCHEMA.TABLES column and is typed as string
            /// whatever the view's own column type is.
            /// </summary>
            public string TABLE_TYPE { get; private set; }             
            
            public string TABLE_GUID { get; private set; }   
        
            public string DESCRIPTION { get; private set; }            
            
            public string TABLE_PROPID { get; private set; }

            public string DATA_CREATED { get; private set; }
            
            public string DATA_MODIFIED { get; private set; }
        }
        
        /// <summary>
        /// INFORMATION_SCHEMA.COLUMNS 相当
        /// </summary>
        public sealed class INFORMATION_SCHEMA_COLUMNS : INFORMATION_SCHEMA_TABLEBASE
        {
            /// <summary>
            /// As in the TABLES class, every column is held as a string, even numeric ones such as
            /// ORDINAL_POSITION.
            /// </summary>
            public string COLUMN_NAME { get; private set; }

            public string COLUMN_GUID { get; private set; }  
          
            public string COLUMN_PROPID { get; private set; }

            public string ORDINAL_POSITION { get; private set; }
            
            public string COLUMN_HASDEFAULT { get; private set; }
            
            public string COLUMN_DEFAULT { get; private set; }
            
            public string COLUMN_FLAGS { get; private set; }
            
            public string IS_NULLABLE { get; private set; }
            
            /// <summary>
            /// DATA_TYPE and the length, precision and scale properties after it together describe
            /// the column's type.
            /// </summary>
            public string DATA_TYPE { get; private set; }
            
            public string TYPE_GUID { get; private set; }
            
            public string CHARACTER_MAXIMUM_LENGTH { get; private set; }
            
            public string CHARACTER_OCTET_LENGTH { get; private set; }
            
            public string NUMERIC_PRECISION { get; private set; }
            
            public string NUMERIC_SCALE { get; private set; }
            
            public string DATETIME_PRECISION { get; private set; }
            
            public string CHARACTER_SET_CATALOG { get; private set; }
            
            public string CHARACTER_SET_SCHEMA { get; private set; }
            
            public string CHARACTER_SET_NAME { get; private set; }
            
            public string COLLATION_CATALOG { get; private set; }
            
            public string COLLATION_NAME { get; private set; }
            
            public string DOMAIN_CATALOG { get; private set; }
            
            public string DOMAIN_SCHEMA { get; private set; }
            
            public string DOMAIN_NAME { get; private set; }
            
            /// <summary>
            /// DESCRIPTION is declared separately here and in INFORMATION_SCHEMA_TABLES, because
            /// the two classes are siblings and share only the table properties.
            /// </summary>
            public string DESCRIPTION { get; private set; }
            
            /// <summary>
            /// The AUTOINC properties hold the identity settings of a column, which the view fills
            /// only for auto-increment columns.
            /// </summary>
            public string AUTOINC_MIN { get; private set; }
            
            public string AUTOINC_MAX { get; private set; }
            
            public string AUTOINC_NEXT { get; private set; }
            
            public string AUTOINC_SPEED { get; private set; }
            
            public string AUTOINC_INCREMENT { get; private set; }
        }
    }
}
