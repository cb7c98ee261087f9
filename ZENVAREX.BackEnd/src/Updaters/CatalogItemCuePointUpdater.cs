/*
 * Saves a loaded track's cue-in, cue-out and gain factor back to the catalog database. It first
 * reads the ID of every catalog row that matches the song's path. It then updates each of those
 * rows by ID inside one transaction, logging any update that does not affect exactly one row.
 * Finally it emits the IDs together with the track.
 */
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENVAREX.BackEnd.Updaters
{
    public class CatalogItemCuePointUpdater
    {
        public void In_Input(TrackInfo trackInfo)
        {            
            IDbCommand selectCommand = Database.Instance.GetCommand();
            selectCommand.CommandText = "SELECT ID FROM T_CATALOGITEM WHERE (PATHFILENAME = :pathFileName)";

            var parameter = selectCommand.CreateParameter();
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = ":pathFileName";
            parameter.Value = trackInfo.BassInfoInstance.SongInfoInstance.PathFileName;
            selectCommand.Parameters.Add(parameter);

            // The reader runs outside the transaction and is closed before the transaction and the
            // updates begin, so no reader is open on the connection while they run.
            IDataReader dataReader = selectCommand.ExecuteReader();

            List<int> ids = new List<int>();

            while (dataReader.Read())
            {
                ids.Add(Convert.ToInt32(dataReader[0]) );
            }

            dataReader.Close();

            // When no row matches the path, nothing is written and nothing is emitted.
            if (ids.Count > 0)
            {
                using var transaction = Database.Instance.BeginTransaction();
                IDbCommand updateCommand = Database.Instance.GetCommand();
                updateCommand.CommandText = "UPDATE T_CATALOGITEM SET CUEINBYTES = :cueInInBytes, CUEOUTBYTES = :cueOutInBytes, GAINFACTOR = :gainFactor WHERE (ID = :id);";

                var par1 = updateCommand.CreateParameter();
                // Cue positions are stored as byte offsets in 64-bit values, and the gain is
                // stored as a single-precision float.
                par1.DbType = DbType.Int64;
                par1.Direction = ParameterDirection.Input;
                par1.ParameterName = ":cueInInBytes";
                par1.Value = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes;
                updateCommand.Parameters.Add(par1);

                var par2 = updateCommand.CreateParameter();
                par2.DbType = DbType.Int64;
                par2.Direction = ParameterDirection.Input;
                par2.ParameterName = ":cueOutInBytes";
                par2.Value = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InBytes;
                updateCommand.Parameters.Add(par2);

                var par3 = updateCommand.CreateParameter();
                par3.DbType = DbType.Single;
                par3.Direction = ParameterDirection.Input;
                par3.ParameterName = ":gainFactor";
                par3.Value = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
                updateCommand.Parameters.Add(par3);

                var par4 = updateCommand.CreateParameter();
                par4.DbType = DbType.Int32;
                par4.Direction = ParameterDirection.Input;
                par4.ParameterName = ":id";
                // The ID parameter is added without a value and set for each row in the loop, so
                // one command object serves every ID.
                updateCommand.Parameters.Add(par4);

                int rowsAffected;

                foreach (var id in ids)
                {
                    par4.Value = id;
                    rowsAffected = updateCommand.ExecuteNonQuery();
                    // Any count other than one, for example 0 if the row was removed between the
                    // select and the update, is logged but stops neither the loop nor the commit.
                    if(rowsAffected != 1)
                    {
                        AppConfig.Instance.MessageLogger.LogError("CatalogItemCuePoiontUpdater couldn't change cue points of record with ID '{0}'!", id.ToString());
                    }
                }

                // A single commit covers all row updates; if an update throws, the transaction is
                // disposed without committing and nothing is emitted.
                transaction.Commit();

                // Emits every ID that was found, including any that were logged as failed updates.
                Out_Output(ids, trackInfo);
            }
        }

        public event Action<IEnumerable<int>, TrackInfo> Out_Output;
    }
}
