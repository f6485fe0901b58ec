/*
 * Reads the API version kept in the service parameter table and tells whether it reaches a minimum
 * version given by the caller.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System;
using System.Text.RegularExpressions;

namespace SOLRETOR.URETIM3.API.Business
{
    public class VersionDatabase : DatabaseBaseUretim
    {
        public VersionDatabase(string database) : base(database)
        {
        }
        public string GetVersion()
        {
            string sql = @"SELECT [Value] FROM [SOLRETOR].[dbo].[AA_SERVICE_PARAMETERS] WHERE [Key] = 'Api.Version'";
            // With no Api.Version row, Rows[0] throws.
            return (string)Database.ExecuteDataTable(sql).Rows[0][0];
        }

        public bool VersiyonKontrolEt(string minVersion)
        {
            if (minVersion == null)
                throw new ArgumentNullException(nameof(minVersion));

            // Only three numeric parts pass, such as "2.4.1". Inputs like "2.4" or "v2.4.1" throw.
            if (!Regex.IsMatch(minVersion, @"^\d+\.\d+\.\d+$"))
                throw new FormatException("Use Mayor.Minor.Build scheme");

            string siteVersion = GetVersion();
            Version currentVersion = new Version(siteVersion);
            Version requestedMinVersion = new Version(minVersion);


            // Version compares part by part as numbers, so a minimum of 1.2.10 is met by 1.10.0.
            return requestedMinVersion <= currentVersion;
        }
    }
}
