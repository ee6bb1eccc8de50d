/*
 * Opens the company database connection named in App.config. OleDbDataReaderEx runs a SQL
 * statement on a connection that is already open and reads each column of the current row as text.
 */
using System.Configuration;
using System.Data.Common;

namespace MelteNo
{
    /// <summary>
    /// 会社DBへの接続。接続文字列とプロバイダ名は App.config の connectionStrings「会社DB」から取る。
    /// </summary>
    public class DBConnection
    {
        public DbConnection cn;

        public DBConnection()
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["会社DB"];
            // The provider factory is chosen by the configured ProviderName, so any registered
            // ADO.NET provider works. If there is no 会社DB entry, setting is null and this line
            // throws.
            cn = DbProviderFactories.GetFactory(setting.ProviderName).CreateConnection();
            cn.ConnectionString = setting.ConnectionString;
            // The connection stays open after construction. The caller owns it and passes cn to
            // OleDbDataReaderEx.
            cn.Open();
        }
    }

    /// <summary>
    /// SQL を実行し、結果を列名で文字列として読むリーダー
    /// </summary>
    public class OleDbDataReaderEx
    {
        private DbCommand command;
        private DbDataReader reader;

        public OleDbDataReaderEx(string sql, DbConnection cn)
        {
            command = cn.CreateCommand();
            command.CommandText = sql;
            reader = command.ExecuteReader();
        }

        public bool Read()
        {
            return reader.Read();
        }

        /// <summary>
        /// 列の値を文字列で返す。NULL は空文字。
        /// </summary>
        public string GetString(string columnName)
        {
            return reader[columnName].ToString();
        }

        public void Close()
        {
            // The reader is closed before the command that created it is disposed.
            reader.Close();
            command.Dispose();
        }
    }
}
