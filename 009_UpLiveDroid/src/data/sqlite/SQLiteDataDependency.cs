/*
 * Opens sqlite-net connections to a database file under the Personal folder. connect must run
 * first because it stores fullPath, which getDb reuses to open a new connection on every call,
 * replacing conn. Connect and GetDb simply forward to these so that both implemented interfaces
 * are served.
 */
using System;
using System.IO;
using Xamarin.Forms;
using UpLive.Droid.data.sqlite;
using SQLite;

[assembly: Dependency(typeof(SQLiteDataDependency))]

namespace UpLive.Droid.data.sqlite
{
    public class SQLiteDataDependency : telneza.data.sqlite.ISQLiteData, PclData.Business.Core.ISQLiteData
    {
        string fullPath;
        SQLiteConnection conn;

        /// <summary>
        /// Returns null until connect has run at least once.
        /// </summary>
        public string getPath()
        {
            if (conn != null)
                return conn.DatabasePath;

            return null;
        }
        public void connect(string dbPath)
        {
            string Home = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            fullPath = System.IO.Path.Combine(Home, dbPath);

            // The false argument turns off storeDateTimeAsTicks, so DateTime values are stored as
            // text rather than ticks.
            conn = new SQLiteConnection(fullPath, false);
        }
        public SQLiteConnection getDb()
        {
            return conn = new SQLiteConnection(fullPath, false);
        }
        public void Connect(string dbPath)
        {
            connect(dbPath);
        }
        public SQLiteConnection GetDb()
        {
            return getDb();
        }
    }
}
