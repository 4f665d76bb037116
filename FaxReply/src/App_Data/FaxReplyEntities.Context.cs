/*
 * Entity Framework ObjectContext over the FaxReply model that exposes the WRK_RECEIVESHEET set for
 * queries and inserts. Only the parameterless constructor rewrites the connection string,
 * formatting a fixed value into the {0} slot of the "FaxReplyEntities" entry; the other two
 * constructors use the caller's string or connection as given.
 */
#region auto generated
namespace FaxReply.App_Data
{
    using System;
    using System.Data.Objects;
    using System.Data.EntityClient;
    using System.Linq;
    
    public class FaxReplyEntities : ObjectContext
    {
        private ObjectQuery<WRK_RECEIVESHEET> _WRK_RECEIVESHEET;
        /// <summary>
        /// Resolved once when the type is first used; if no entry has that name, ToArray()[0]
        /// throws and the type fails to initialize.
        /// </summary>
        private static readonly System.Configuration.ConnectionStringSettings _settings = System.Configuration.ConfigurationManager.ConnectionStrings.Cast<System.Configuration.ConnectionStringSettings>().Where(settings => settings.Name.Equals("FaxReplyEntities")).ToArray()[0];

        /// <summary>
        /// Replaces the string the base constructor built from the named entry, before any query
        /// can run on this context.
        /// </summary>
        private void OnContextCreated()
        {
            // 接続文字列のパスワード部分を埋め込んで接続文字列を作成します。
			this.Connection.ConnectionString = String.Format(_settings.ConnectionString, "<DB_PASSWORD>");
        }

        /// <summary>
        /// DB情報を指定しない場合は、ここのパスで認識してもらう
        /// </summary>
        public FaxReplyEntities()
            : base("name=FaxReplyEntities", "FaxReplyEntities")
        {
            OnContextCreated();
        }

        public FaxReplyEntities(string connectionString)
            : base(connectionString, "FaxReplyEntities")
        {
            // 呼び出し元が指定した接続文字列をそのまま使います。
        }

        public FaxReplyEntities(EntityConnection connection)
            : base(connection, "FaxReplyEntities")
        {
            // 呼び出し元が指定した接続をそのまま使います。
        }
        
        /// <summary>
        /// Created on first access and reused for the lifetime of this context instance.
        /// </summary>
        public ObjectQuery<WRK_RECEIVESHEET> WRK_RECEIVESHEET
        {
            get
            {
                if ((_WRK_RECEIVESHEET == null))
                {
                    _WRK_RECEIVESHEET = base.CreateQuery<WRK_RECEIVESHEET>("[WRK_RECEIVESHEET]");
                }
                return _WRK_RECEIVESHEET;
            }
        }
    
        /// <summary>
        /// Marks the entity as added; nothing reaches the database until SaveChanges runs on this
        /// context.
        /// </summary>
        public void AddToWRK_RECEIVESHEET(WRK_RECEIVESHEET wRK_RECEIVESHEET)
        {
            base.AddObject("WRK_RECEIVESHEET", wRK_RECEIVESHEET);
        }
    }
}
#endregion
