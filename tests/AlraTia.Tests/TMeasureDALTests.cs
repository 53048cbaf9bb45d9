/*
 * Checks TMeasureDAL against a fresh SQLite file per test: the constructor points the shared
 * SQLiteHelper.ConnectionString at a new temp file and runs schema.sql, each test calls the DAL,
 * and Dispose deletes the file. The station test also reads MaintenanceInfo directly through
 * SQLiteHelper to see the station columns.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlraTia.Tests
{
    /// <summary>
    /// Each test runs TMeasureDAL on a new database file made from schema.sql.
    /// </summary>
    public class TMeasureDALTests : IDisposable
    {
        /// <summary>
        /// A new GUID name per instance keeps each test's data apart.
        /// </summary>
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly TMeasureDAL dal = new TMeasureDAL();

        public TMeasureDALTests()
        {
            SQLiteHelper.ConnectionString = "Data Source=" + dbFile;
            SQLiteHelper.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
        }

        public void Dispose()
        {
            File.Delete(dbFile);
        }

        [Fact]
        public void Tolerances()
        {
            // The apostrophe in the point name must survive both insert and lookup.
            Assert.Equal(1, dal.InsertTTolerance(new TToleranceModel { CarType = "A1", MeasurePointName = "O'Neil", DimensionName = "X", TolLower = -0.5, TolUpper = 0.5 }));
            dal.InsertTTolerance(new TToleranceModel { CarType = "B2", MeasurePointName = "P02", DimensionName = "Y", TolLower = -1, TolUpper = 1 });

            Assert.Equal(2, dal.SelectAllToleranceByCondition("", "", "").Rows.Count);
            // Expects partial matching: the type and name filters keep A1 and the name containing
            // the text while leaving out B2, and an empty filter matches everything.
            DataTable found = dal.SelectAllToleranceByCondition("A", "Neil", "");
            Assert.Single(found.Rows);
            Assert.Equal("O'Neil", found.Rows[0]["MeasurePointName"]);
            Assert.Equal(0.5, dal.SelectOneToleranceByCondition("A1", "O'Neil", "X").Rows[0]["TolUpper"]);
            // The single-row lookup is expected to need exact values, so the partial type finds
            // nothing.
            Assert.Empty(dal.SelectOneToleranceByCondition("A", "O'Neil", "X").Rows);
            Assert.True(dal.CheckMeaPointNameExit("A1", "O'Neil", "X"));
            Assert.False(dal.CheckMeaPointNameExit("A1", "O'Neil", "Z"));

            int id = Convert.ToInt32(found.Rows[0]["Id"]);
            // Updating by Id may change every key field; the other row must stay as it was.
            Assert.Equal(1, dal.UpdateTTolerance(new TToleranceModel { Id = id, CarType = "A1", MeasurePointName = "P01", DimensionName = "Z", TolLower = -2, TolUpper = 2 }));
            Assert.Equal(-2.0, dal.SelectOneToleranceByCondition("A1", "P01", "Z").Rows[0]["TolLower"]);
            Assert.Equal(1.0, dal.SelectOneToleranceByCondition("B2", "P02", "Y").Rows[0]["TolUpper"]);

            Assert.Equal(1, dal.DeleteOneTolerance(id.ToString()));
            // A second delete of the same Id affects no row.
            Assert.Equal(0, dal.DeleteOneTolerance(id.ToString()));
            Assert.Single(dal.SelectAllToleranceByCondition("", "", "").Rows);
        }

        [Fact]
        public void MeasuredPoints()
        {
            DataTable points = new DataTable();
            foreach (string column in new[] { "CarID", "MeasPointName", "DimensionName", "NormalValue", "LowerTolVal", "UpperTolVal", "MeasureValue", "MeasureDate", "MeasureItemResult", "Remark" })
            {
                points.Columns.Add(column);
            }
            points.Rows.Add("VIN1", "P01", "X", "100", "-0.5", "0.5", "100.1", "2026-01-01 08:00:00", "OK", "");
            points.Rows.Add("VIN1", "P01", "X", "100", "-0.5", "0.5", "100.2", "2026-01-02 08:00:00", "OK", "");
            points.Rows.Add("VIN1", "P02", "Y", "50", "-1", "1", "51.3", "2026-01-03 08:00:00", "NG", "");
            Assert.Equal(3, dal.InsertTMeasureDatabyDataTable(points));

            Assert.Equal(3, dal.SelectAllTMeasureData().Rows.Count);
            // Both ends of the range are expected to be inclusive, with rows oldest first, so the
            // third day's row is left out.
            DataTable inRange = dal.SelectTMeasureDataByCarIDAndTime("VIN1", "2026-01-01 08:00:00", "2026-01-02 08:00:00");
            Assert.Equal(2, inRange.Rows.Count);
            Assert.Equal(new object[] { "100.1", "100.2" }, new[] { inRange.Rows[0]["MeasureValue"], inRange.Rows[1]["MeasureValue"] });
            DataTable byName = dal.SelectTMeasureDataByCarIDAndMPN("VIN1", "P02");
            Assert.Single(byName.Rows);
            Assert.Equal("51.3", byName.Rows[0]["MeasureValue"]);
            // With a count of 1 the test expects only the newest P01/X value.
            DataTable latest = dal.SelectMeasureValuebyMeasureNameAndSize("P01", "X", 1);
            Assert.Single(latest.Rows);
            Assert.Equal("100.2", latest.Rows[0]["MeasureValue"]);
            // Three rows share two point names, so each name is expected once.
            Assert.Equal(2, dal.SelectAllMeasPointName().Rows.Count);
        }

        [Fact]
        public void Results()
        {
            TMeasureResultModel pass = new TMeasureResultModel { CarID = "VIN1", SumMeasureItems = 2, GoodMeasureItems = 2, FPY = "100%", MeasureDate = "2026-01-01 08:00:00", Result = 1 };
            Assert.Equal(1, dal.InsertTMeasureResult(pass));
            dal.InsertTMeasureResult(new TMeasureResultModel { CarID = "VIN2", MeasureDate = "2026-01-01 09:00:00", Result = 0 });
            // Adds a fixed row whose CarID the test then reads back as the last row.
            Assert.Equal(1, dal.InsertTMeasureResultTest());

            DataTable all = dal.SelectAllTMeasureResult();
            Assert.Equal(3, all.Rows.Count);
            Assert.Equal("tEST123", all.Rows[2]["CarID"]);
            // An empty car ID is expected to match all cars; results 1 and 0 come back as display
            // text.
            DataTable byTime = dal.SelectTMeasureResultByTime("", "2026-01-01 08:00:00", "2026-01-01 09:00:00");
            Assert.Equal(new object[] { "合格", "不合格" }, new[] { byTime.Rows[0]["Result"], byTime.Rows[1]["Result"] });

            // With one result row for VIN1 the check is expected to be false, and true once a
            // second row exists.
            Assert.False(dal.CheckVINExistInDB("VIN1"));
            dal.InsertTMeasureResult(pass);
            Assert.True(dal.CheckVINExistInDB("VIN1"));
        }

        [Fact]
        public void Stations()
        {
            Assert.Equal(1, dal.updateMaintenceInfo("V1", 1));
            dal.updateMaintenceInfo("V2", 2);
            dal.updateMaintenceInfo("V3", 3);
            Assert.Equal(new[] { "V1", "V2", "V3" }, StationPartIDs());
            // A station number outside 1 to 3 is expected to overwrite station 1.
            dal.updateMaintenceInfo("V9", 7);
            Assert.Equal(new[] { "V9", "V2", "V3" }, StationPartIDs());

            Assert.Equal(1, dal.updateMaintenceInfoEmpty());
            Assert.Equal(new[] { "empty", "empty", "empty" }, StationPartIDs());
            // With every station holding the placeholder "empty", both moves are expected to
            // report -1.
            Assert.Equal(-1, dal.updateMaintence1To2(out string carID));
            Assert.Equal(-1, dal.updateMaintence2To3(out carID));

            dal.updateMaintenceInfo("VIN1", 1);
            // A move is expected to return 2, hand out the moved VIN and leave the source station
            // empty.
            Assert.Equal(2, dal.updateMaintence1To2(out carID));
            Assert.Equal("VIN1", carID);
            Assert.Equal(new[] { "empty", "VIN1", "empty" }, StationPartIDs());
            Assert.Equal(2, dal.updateMaintence2To3(out carID));
            Assert.Equal("VIN1", carID);
            Assert.Equal(new[] { "empty", "empty", "VIN1" }, StationPartIDs());
            Assert.Equal("VIN1", dal.SelectMaintenanceStation3VIN());
        }

        /// <summary>
        /// Reads what MaintenanceInfo holds at stations 1 to 3.
        /// </summary>
        private static string[] StationPartIDs()
        {
            // All three station columns are read from the single row with Id 1.
            DataRow row = SQLiteHelper.ExecuteDataTable("select Station1PartID,Station2PartID,Station3PartID from MaintenanceInfo where Id=1").Rows[0];
            return new[] { row[0].ToString(), row[1].ToString(), row[2].ToString() };
        }
    }
}
