/*
 * Reads and writes the SQLite tables behind a measuring line: per-point readings in TMeasureData,
 * per-vehicle summaries in TMeasureResult, tolerance limits in TTolerance, and a single
 * MaintenanceInfo row (Id=1) that records which part ID sits at each of three stations. Every
 * method builds one SQL statement and hands it to SQLiteHelper, returning the DataTable, bool or
 * int that comes from it; the class holds no state of its own. Queries splice caller text into
 * quoted literals through EscapeSqlText, while inserts and most updates bind SQLiteParameter
 * values. Parts move through the stations by calling updateMaintence1To2 and then
 * updateMaintence2To3, each copying the ID forward and writing the marker "empty" into the slot it
 * left; updateMaintenceInfoEmpty resets all three slots to that marker.
 */
using System;
using System.Data;
using System.Data.SQLite;
namespace AlraTia
{
    public class TMeasureDAL
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubling each single quote keeps the value inside the surrounding '...' literal, so
            // O'Neil becomes O''Neil. Null becomes an empty string, which matches only empty
            // values in an equality filter but every non-null value in a LIKE '%%' filter.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 读取TMeasureData所有数据，注意每次都是局部调用，取数据不用重复new对象
        /// </summary>
        /// <returns>datatable表</returns>
        public DataTable SelectAllTMeasureData()
        {
            DataTable measuredata = new DataTable();
            string sql = "select * from   TMeasureData";

            // Returns every column of every row, in whatever order SQLite yields without ORDER BY.
            measuredata = SQLiteHelper.ExecuteDataTable(sql);

            return measuredata;
        }
       

        /// <summary>
        /// 查检该VIN是否在建立数据量，若数据量小于2说明产线入口就能被检测
        /// </summary>
        /// <param name="strVIN">VIN码</param>
        /// <returns>是否存在</returns>
        public bool CheckVINExistInDB(string strVIN)
        {
            bool bCheckVINExist = false;
            // CarID is compared exactly, so a VIN that differs only in case or surrounding spaces
            // finds no rows.
            string sql = "select Id from   TMeasureResult  where CarID = '" + EscapeSqlText(strVIN) + "'";

            DataTable Result = SQLiteHelper.ExecuteDataTable(sql);
            // The threshold is two rows, not one: a VIN with exactly one result row yields false,
            // two or more yield true, and none yields false.
            if (Result.Rows.Count >= 2)
            {
                bCheckVINExist = true;
            }
            return bCheckVINExist;
        }

        /// <summary>
        /// 按照测量点名称和维度读取name、nominal、tol-必须和Model.Name完全匹配，否则取不出值
        /// </summary>
        /// <param name="strMeasureName">测量点名字</param>
        /// <param name="strSizeName">维度名</param>
        /// <param name="topCount">Top条数</param>
        /// <returns>Name、nominal、tol</returns>
        public DataTable SelectMeasureValuebyMeasureNameAndSize(string strMeasureName, string strSizeName, int topCount)
        {
            // Both names must match exactly. Rows come newest first by MeasureDate and topCount
            // caps how many, so topCount 5 returns at most the five latest readings. topCount 0
            // returns no rows, and in SQLite a negative LIMIT means no cap.
            string sql = "select MeasureValue,NormalValue ,LowerTolVal,UpperTolVal  from TMeasureData where MeasPointName='" + EscapeSqlText(strMeasureName) + "' and DimensionName='" + EscapeSqlText(strSizeName) + "' order by MeasureDate DESC" + " Limit " + topCount;
            return SQLiteHelper.ExecuteDataTable(sql);
        }


        public DataTable SelectAllMeasPointName()
        {
            // DISTINCT collapses repeats, so each point name appears once however many readings it
            // has.
            string sql = "select distinct MeasPointName from TMeasureData";
            return SQLiteHelper.ExecuteDataTable(sql);
        }
        /// <summary>
        /// 按照时间段和车辆编号选择数据
        /// </summary>
        /// <param name="strCarID">车辆编号</param>
        /// <param name="strStartTime">开始时间</param>
        /// <param name="strEndTime">结束时间</param>
        /// <returns>点位列表数据</returns>
        public DataTable SelectTMeasureDataByCarIDAndTime(string strCarID, string strStartTime, string strEndTime)
        {
            DataTable measuredata = new DataTable();

            // CarID is a substring match (LIKE '%x%'), so an empty strCarID matches every non-null
            // CarID and input ABC also matches XABCY. SQLite's LIKE ignores ASCII case, and % or _
            // in the input act as wildcards because only quotes are escaped. Both time bounds are
            // inclusive and are compared with MeasureDate as text, so they must use the same
            // format as the stored values.
            string sql = "select CarID, MeasPointName,DimensionName,NormalValue ,LowerTolVal,UpperTolVal,MeasureValue, MeasureDate, MeasureItemResult from   TMeasureData where CarID like '%" + EscapeSqlText(strCarID) + "%' and MeasureDate >= '" + EscapeSqlText(strStartTime) + "' and MeasureDate <= '" + EscapeSqlText(strEndTime) + "'";

            measuredata = SQLiteHelper.ExecuteDataTable(sql);

            return measuredata;
        }

        /// <summary>
        /// 按照车辆编号和点位名称选择数据
        /// </summary>
        /// <param name="strCarID">车辆编号</param>
        /// <param name="strMeaPointName">测量点名字</param>
        /// <returns>点位列表数据</returns>
        public DataTable SelectTMeasureDataByCarIDAndMPN(string strCarID, string strMeaPointName)
        {
            DataTable measuredata = new DataTable();

            // Both filters are substring LIKE matches, so point name A1 also returns rows for A10
            // and BA1 for the same car fragment.
            string sql = "select  MeasPointName,DimensionName,LowerTolVal,UpperTolVal,MeasureValue,  MeasureItemResult from   TMeasureData where CarID like '%" + EscapeSqlText(strCarID) + "%' and MeasPointName like  '%" + EscapeSqlText(strMeaPointName) + "%'";

            measuredata = SQLiteHelper.ExecuteDataTable(sql);

            return measuredata;
        }


        /// <summary>
        /// 读取TMeasurReSult所有数据，注意每次都是局部调用，取数据不用重复new对象
        /// </summary>
        /// <returns>datatable表</returns>
        public DataTable SelectAllTMeasureResult()
        {
            DataTable resultdata = new DataTable();
            // No filter or ordering is applied; the whole table is loaded into memory.
            string sql = "select * from   TMeasureResult";
            resultdata = SQLiteHelper.ExecuteDataTable(sql);

            return resultdata;
        }
        /// <summary>
        /// 按照依照时间段选择数据
        /// </summary>
        /// <param name="strCarID">CarID</param>
        /// <param name="strStartTime">开始时间</param>
        /// <param name="strEndTime">结束时间</param>
        /// <returns>条目名称</returns>
        public DataTable SelectTMeasureResultByTime(string strCarID, string strStartTime, string strEndTime)
        {
            DataTable resultdata = new DataTable();

            // The CASE turns the numeric Result into text: 1 becomes 合格, and every other value,
            // including NULL, becomes 不合格. CarID uses the same substring LIKE and inclusive text
            // time bounds as SelectTMeasureDataByCarIDAndTime.
            string sql = "select CarID,SumMeasureItems,GoodMeasureItems,NoGoodMeasureItems,RejectMeasureItems,FPY,MeasureDate,case Result when 1 then " + "'合格' " + "else " + " '不合格' " + " end as Result " + "from   TMeasureResult" +  "  where CarID like '%" + EscapeSqlText(strCarID) + "%' and MeasureDate >= '" + EscapeSqlText(strStartTime) + "' and MeasureDate <= '" + EscapeSqlText(strEndTime) + "'";

            resultdata = SQLiteHelper.ExecuteDataTable(sql);

            return resultdata;
        }


        public string SelectMaintenanceStation3VIN()
        {
            DataTable dtVINStation3 = new DataTable();

            // MaintenanceInfo is used as a single-row store keyed by Id=1.
            string sql = "select  Station3PartID from   MaintenanceInfo where Id=1";

            dtVINStation3 = SQLiteHelper.ExecuteDataTable(sql);
            // Rows[0] throws if no row with Id=1 exists. A NULL column reads as DBNull, and
            // ToString turns it into an empty string.
            return dtVINStation3.Rows[0][0].ToString();          
        }
        
        /// <summary>
        /// 从TTolerance中按照多条检索条件读取数据
        /// </summary>
        /// <param name="strCartType">车型</param>
        /// <param name="strMeaPointName">测量点名字</param>
        /// <param name="strDimensionName">维度</param>
        /// <returns>点位列表数据</returns>
        public DataTable SelectAllToleranceByCondition(string strCartType, string strMeaPointName, string strDimensionName)
        {
            DataTable DTData = new DataTable();
            
            // Each criterion is a substring LIKE, so passing empty strings for all three returns
            // every tolerance row whose three columns are non-null.
            string sql = "select  Id,CarType,MeasurePointName,DimensionName,TolLower,TolUpper,  Remark from   TTolerance where CarType like '%" + EscapeSqlText(strCartType) + "%' and MeasurePointName like  '%" + EscapeSqlText(strMeaPointName) + "%' and DimensionName like '%" + EscapeSqlText(strDimensionName) + "%'";
            DTData = SQLiteHelper.ExecuteDataTable(sql);

            return DTData;
        }

        public DataTable SelectOneToleranceByCondition(string strCartType, string strMeaPointName, string strDimensionName)
        {
            DataTable DTData = new DataTable();

            // Unlike SelectAllToleranceByCondition, this uses exact equality on all three keys. If
            // the same triple appears more than once, all of those rows come back and the caller
            // must choose.
            string sql = "select TolLower,TolUpper from   TTolerance where CarType = '" + EscapeSqlText(strCartType) + "' and MeasurePointName =  '" + EscapeSqlText(strMeaPointName) + "' and DimensionName = '" + EscapeSqlText(strDimensionName) + "'";
            
            DTData = SQLiteHelper.ExecuteDataTable(sql);

            return DTData;
        }
        /// <summary>
        /// 判断该点位是否存在，以此来判断页面上的“保存”按钮是增加还是修改
        /// </summary>
        /// <param name="strCartType">车型</param>
        /// <param name="strMeaPointName">测量点名字</param>
        /// <param name="strDimensionName">维度</param>
        /// <returns>是否存在</returns>
        public bool CheckMeaPointNameExit(string strCartType, string strMeaPointName, string strDimensionName)
        {
            DataTable DTData = new DataTable();

            string sql = "select  Id,CarType,MeasurePointName,DimensionName,TolLower,TolUpper,  Remark from   TTolerance where CarType = '" + EscapeSqlText(strCartType) + "' and MeasurePointName =  '" + EscapeSqlText(strMeaPointName) + "' and DimensionName = '" + EscapeSqlText(strDimensionName) + "'";

            DTData = SQLiteHelper.ExecuteDataTable(sql);
            // Any count above zero counts as existing, so duplicate rows for one triple still give
            // true.
            if(DTData.Rows.Count>0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 插入TTolerance表
        /// </summary>
        /// <param name="ttm">公差实例</param>
        public int InsertTTolerance(TToleranceModel ttm)
        {

            // Values are bound as parameters, so quotes in names need no escaping here. Id is not
            // supplied by this statement.
            string sql = @"insert into  TTolerance (CarType,MeasurePointName,DimensionName,TolLower,TolUpper,CreateTime,Remark) values (@CarType,@MeasurePointName,@DimensionName,@TolLower,@TolUpper,@CreateTime,@Remark)";
            SQLiteParameter[] parameters =  {
                                         new SQLiteParameter("@CarType", ttm.CarType),
                                         new SQLiteParameter("@MeasurePointName", ttm.MeasurePointName),
                                         new SQLiteParameter("@DimensionName", ttm. DimensionName),
                                         new SQLiteParameter("@TolLower", ttm.TolLower),
                                         new SQLiteParameter("@TolUpper", ttm.TolUpper),
                                         new SQLiteParameter("@CreateTime", ttm.CreateTime),
                                         new SQLiteParameter("@Remark", ttm.Remark)};

            // Returns whatever SQLiteHelper.ExecuteNonQuery reports for the insert.
            return SQLiteHelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
        }

        public int InsertTMeasureResultTest()
        {
            // Only CarID is set. Every other property of the new model keeps its default of null,
            // and those nulls are what get bound.
            TMeasureResultModel tmrm = new TMeasureResultModel();
            tmrm.CarID = "tEST123";
            string sql = @"insert into  TMeasureResult (CarID,SumMeasureItems,GoodMeasureItems,NoGoodMeasureItems,RejectMeasureItems,FPY,MeasureDate,Result,Remark) values (@CarID,@SumMeasureItems,@GoodMeasureItems,@NoGoodMeasureItems,@RejectMeasureItems,@FPY,@MeasureDate,@Result,@Remark)";
            SQLiteParameter[] parameters = {
                                         new SQLiteParameter("@CarID", tmrm.CarID),
                                         new SQLiteParameter("@SumMeasureItems", tmrm.SumMeasureItems),
                                         new SQLiteParameter("@GoodMeasureItems", tmrm.GoodMeasureItems),
                                         new SQLiteParameter("@NoGoodMeasureItems", tmrm.NoGoodMeasureItems),
                                         new SQLiteParameter("@RejectMeasureItems", tmrm.RejectMeasureItems),
                                         new SQLiteParameter("@FPY", tmrm.FPY),
                                         new SQLiteParameter("@MeasureDate", tmrm.MeasureDate),
                                         new SQLiteParameter("@Result", tmrm.Result),
                                         new SQLiteParameter("@Remark", tmrm.Remark)};

            return SQLiteHelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
        }

        /// <summary>
        /// 插入TMeasureResult表
        /// </summary>
        /// <param name="tmrm">测量结果实例</param>
        public int InsertTMeasureResult(TMeasureResultModel tmrm)
        {
            
            // Columns and parameters line up one to one with TMeasureResultModel properties. FPY
            // and MeasureDate are strings and Result is an int, so the model decides their stored
            // form.
            string sql = @"insert into  TMeasureResult (CarID,SumMeasureItems,GoodMeasureItems,NoGoodMeasureItems,RejectMeasureItems,FPY,MeasureDate,Result,Remark) values (@CarID,@SumMeasureItems,@GoodMeasureItems,@NoGoodMeasureItems,@RejectMeasureItems,@FPY,@MeasureDate,@Result,@Remark)";
            SQLiteParameter[] parameters = {
                                         new SQLiteParameter("@CarID", tmrm.CarID),
                                         new SQLiteParameter("@SumMeasureItems", tmrm.SumMeasureItems),
                                         new SQLiteParameter("@GoodMeasureItems", tmrm.GoodMeasureItems),
                                         new SQLiteParameter("@NoGoodMeasureItems", tmrm.NoGoodMeasureItems),
                                         new SQLiteParameter("@RejectMeasureItems", tmrm.RejectMeasureItems),
                                         new SQLiteParameter("@FPY", tmrm.FPY),
                                         new SQLiteParameter("@MeasureDate", tmrm.MeasureDate),
                                         new SQLiteParameter("@Result", tmrm.Result),
                                         new SQLiteParameter("@Remark", tmrm.Remark)};

            return SQLiteHelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
        }
        /// <summary>
        /// 插入TMeasureData表
        /// </summary>
        /// <param name="dt">测量数据表</param>
        public int InsertTMeasureDatabyDataTable(DataTable dt)
        {
            string sql = "INSERT INTO TMeasureData (CarID,MeasPointName,DimensionName,NormalValue,LowerTolVal,UpperTolVal,MeasureValue,MeasureDate,MeasureItemResult,Remark) VALUES (@CarID,@MeasPointName,@DimensionName,@NormalValue,@LowerTolVal,@UpperTolVal,@MeasureValue,@MeasureDate,@MeasureItemResult,@Remark)";

            // The statement and the whole table go to ExecuteMutliQuery, which decides how the
            // rows of dt fill the ten @ parameters; the return is whatever count it reports.
            return SQLiteHelper.ExecuteMutliQuery(sql, dt);
        }

        /// <summary>
        /// 更新TTolerance表
        /// </summary>
        /// <param name="ttm">公差实例</param>
        public int UpdateTTolerance(TToleranceModel ttm)
        {
            // The row is chosen by an Id spliced into the text. A null Id becomes an empty string,
            // leaving nothing after Id=, so the statement cannot run. All other columns, including
            // CreateTime, are overwritten with the model's values.
            string sql = @"update TTolerance set CarType=@CarType,MeasurePointName=@MeasurePointName,DimensionName=@DimensionName,TolLower=@TolLower,TolUpper=@TolUpper,CreateTime=@CreateTime,Remark=@Remark  where Id=" + ttm.Id;
            SQLiteParameter[] parameters =  {
                                        new SQLiteParameter("@Id", ttm.Id),
                                         new SQLiteParameter("@CarType", ttm.CarType),
                                         new SQLiteParameter("@MeasurePointName", ttm.MeasurePointName),
                                         new SQLiteParameter("@DimensionName", ttm. DimensionName),
                                         new SQLiteParameter("@TolLower", ttm.TolLower),
                                         new SQLiteParameter("@TolUpper", ttm.TolUpper),
                                         new SQLiteParameter("@CreateTime", ttm.CreateTime),
                                         new SQLiteParameter("@Remark", ttm.Remark)};

            return SQLiteHelper.ExecuteNonQuery(sql, parameters, CommandType.Text);


        }


        /// <summary>
        /// Writes the marker empty into all three station slots of row Id=1 in one statement. The
        /// move methods treat any slot containing that word as vacant.
        /// </summary>
        public int updateMaintenceInfoEmpty()//文件出错需要清除信息使用
        {
            string sql = "";
            string strEmpty = "empty";
            sql = "update MaintenanceInfo set Station1PartID = '" + strEmpty + "', Station2PartID = '" + strEmpty + "', Station3PartID = '" + strEmpty + "'  where Id=1";

            return SQLiteHelper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 写MaintenanceInfo数据
        /// </summary>
        /// <param name="strPartID">工件编号</param>
        /// <param name="iStationNo">工位号</param>
        public int updateMaintenceInfo(string strPartID, int iStationNo)
        {
            string sql = "";
            // Stations 1 to 3 each pick their own column. Any other number, for example 0 or 4,
            // falls to the default and writes Station1PartID.
            switch (iStationNo)
            {
                case 1:
                    sql = "update MaintenanceInfo set Station1PartID = '" + EscapeSqlText(strPartID) + "' where Id=1";
                    break;
                case 2:
                    sql = "update MaintenanceInfo set Station2PartID = '" + EscapeSqlText(strPartID) + "' where Id=1";
                    break;
                case 3:
                    sql = "update MaintenanceInfo set Station3PartID = '" + EscapeSqlText(strPartID) + "' where Id=1";
                    break;
                default:
                    sql = "update MaintenanceInfo set Station1PartID = '" + EscapeSqlText(strPartID) + "' where Id=1";
                    break;
            }

            return SQLiteHelper.ExecuteNonQuery(sql);
        }
        public int updateMaintence1To2(out string strCarID)
        {
            DataTable dtBarCode = new DataTable();
            string strBarCode = "";
            string sql = "";
            // There is no WHERE clause here, so the first row SQLite returns is used. With only
            // row Id=1 present, that is its Station1 slot; an empty table makes Rows[0] throw.
            sql = "Select Station1PartID from MaintenanceInfo";//防止新加数据会按照先后读取不到VIN
            dtBarCode = SQLiteHelper.ExecuteDataTable(sql);
            strBarCode = dtBarCode.Rows[0][0].ToString();
            // strCarID is set before the check, so callers get the station 1 value even when -1 is
            // returned.
            strCarID = strBarCode;

            //当按照VIN产品进入时2中是不允许工件停留否则升级会出错
            if (strBarCode.ToLower().Contains("empty"))
            {
                // The test ignores case and matches anywhere in the text, so EMPTY, or any ID
                // containing empty, counts as vacant; nothing is written in that case.
                return -1;
            }
            // The destination slot is written before the source is cleared. During the sleep
            // between the two statements, the ID therefore sits in both Station1 and Station2
            // rather than in neither.
            sql = "update MaintenanceInfo set Station2PartID = '" + EscapeSqlText(strBarCode) + "' where Id=1";
            int iSuccess2 = SQLiteHelper.ExecuteNonQuery(sql);

            System.Threading.Thread.Sleep(100);

            //由于要判断下工位是否有VIN否则sleep时间过长，因此信息放到不同的语句中，由后边处理
            strBarCode = "empty";
            sql = "update MaintenanceInfo set Station1PartID = '" + strBarCode + "' where Id=1";
            int iSuccess1 = SQLiteHelper.ExecuteNonQuery(sql);

            // Sum of both update results, for example 1 + 1 = 2 when each statement reports one
            // row; the vacant-slot path above returns -1 early instead.
            return iSuccess1 + iSuccess2;
        }

        public int updateMaintence2To3(out string strCarID)
        {
            DataTable dtBarCode = new DataTable();
            string strBarCode = "";
            string sql = "";
            // Same shape as updateMaintence1To2, one station further on: it reads Station2PartID
            // with no WHERE, so the first returned row is used.
            sql = "Select Station2PartID from MaintenanceInfo";
            dtBarCode = SQLiteHelper.ExecuteDataTable(sql);
            strBarCode = dtBarCode.Rows[0][0].ToString();
            strCarID = strBarCode;

            //当按照VIN产品进入时3中是不允许工件停留否则升级会出错
            if (strBarCode.ToLower().Contains("empty"))
            {
                return -1;
            }
            // Station3PartID is overwritten whether or not it already holds an ID; only the source
            // slot is checked for the marker.
            sql = "update MaintenanceInfo set Station3PartID = '" + EscapeSqlText(strBarCode) + "' where Id=1";
            int iSuccess3 = SQLiteHelper.ExecuteNonQuery(sql);

            System.Threading.Thread.Sleep(100);

            //由于要判断下工位是否有VIN否则sleep时间过长，因此信息放到不同的语句中，由后边处理
            strBarCode = "empty";
            sql = "update MaintenanceInfo set Station2PartID = '" + strBarCode + "' where Id=1";
            int iSuccess2 = SQLiteHelper.ExecuteNonQuery(sql);

            // As in the 1-to-2 move, a result of 2 means each of the two statements reported one
            // row.
            return iSuccess3 + iSuccess2;
        }


        /// <summary>
        /// 删除一个测量点位
        /// </summary>
        /// <param name="strObjIDPk">点位的唯一ID</param>
        public int DeleteOneTolerance(string strObjIDPk)
        {
            // The Id is bound as a parameter straight from the string, with no conversion here;
            // the return is what ExecuteNonQuery reports.
            string sql = "delete from TTolerance where Id = @Id";
            SQLiteParameter[] parameters = {
                                         new SQLiteParameter("@Id", strObjIDPk)};

            return SQLiteHelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
        }        
    }
}
