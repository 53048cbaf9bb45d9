/*
 * Sets up a SQLite file, fills the tolerance, measured-point, result and station tables through
 * TMeasureDAL, and prints what each read returns. The connection string must be set before the
 * schema runs, because SQLiteHelper reads it on every call.
 */
using System;
using System.Data;
using System.IO;
using AlraTia;

// Points the library at a database file, applies the schema, then makes a few calls of TMeasureDAL.
string dbFile = args.Length > 0 ? args[0] : "example.db";
SQLiteHelper.ConnectionString = "Data Source=" + dbFile;
SQLiteHelper.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));

TMeasureDAL dal = new TMeasureDAL();
// Second-precision text; the same string stamps every row and later serves as both ends of the
// time queries, so those queries match exactly these rows.
string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

dal.InsertTTolerance(new TToleranceModel { CarType = "A1", MeasurePointName = "P01", DimensionName = "X", TolLower = -0.5, TolUpper = 0.5, CreateTime = now });
dal.InsertTTolerance(new TToleranceModel { CarType = "A1", MeasurePointName = "P02", DimensionName = "Y", TolLower = -1, TolUpper = 1, CreateTime = now });
Print(dal.SelectAllToleranceByCondition("", "", ""));

DataTable points = new DataTable();
foreach (string column in new[] { "CarID", "MeasPointName", "DimensionName", "NormalValue", "LowerTolVal", "UpperTolVal", "MeasureValue", "MeasureDate", "MeasureItemResult", "Remark" })
{
    // Columns added without a type hold strings, so every number goes in as text.
    points.Columns.Add(column);
}
points.Rows.Add("VIN001", "P01", "X", "100", "-0.5", "0.5", "100.2", now, "OK", "");
points.Rows.Add("VIN001", "P02", "Y", "50", "-1", "1", "51.3", now, "NG", "");
dal.InsertTMeasureDatabyDataTable(points);
Print(dal.SelectTMeasureDataByCarIDAndTime("VIN001", now, now));

dal.InsertTMeasureResult(new TMeasureResultModel { CarID = "VIN001", SumMeasureItems = 2, GoodMeasureItems = 1, NoGoodMeasureItems = 1, RejectMeasureItems = 0, FPY = "50%", MeasureDate = now, Result = 0 });
Print(dal.SelectTMeasureResultByTime("VIN001", now, now));

dal.updateMaintenceInfo("VIN001", 1);
// Moves the station 1 VIN to station 2; carID is then reused for the move to station 3.
dal.updateMaintence1To2(out string carID);
dal.updateMaintence2To3(out carID);
Console.WriteLine(dal.SelectMaintenanceStation3VIN());

static void Print(DataTable table)
{
    foreach (DataRow row in table.Rows)
    {
        Console.WriteLine(string.Join(" | ", row.ItemArray));
    }
}
